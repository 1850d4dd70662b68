// Stand-in for Firebase (Firebase, Firebase.Storage): the cloud bucket is the folder that the
// FIREBASE_STORAGE_DIR environment variable names; a missing setting or file faults the task, as
// when offline.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public static class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        public static FirebaseStorage GetInstance(string url) => new FirebaseStorage();
        public StorageReference GetReference(string path) => new StorageReference(path);
    }

    public class StorageReference
    {
        readonly string path;
        internal StorageReference(string path) { this.path = path; }

        /// <summary>Copies the bucket's file to the local path.</summary>
        public Task GetFileAsync(string destinationFilePath)
        {
            try
            {
                string dir = Environment.GetEnvironmentVariable("FIREBASE_STORAGE_DIR");
                if (string.IsNullOrEmpty(dir)) throw new IOException("No storage: FIREBASE_STORAGE_DIR is not set");
                File.Copy(Path.Combine(dir, path), destinationFilePath, true);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }
        }
    }
}
