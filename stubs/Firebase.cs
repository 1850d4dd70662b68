// Stand-in for Firebase (Firebase, Firebase.Extensions, Firebase.Storage): the cloud bucket is the
// folder that the FIREBASE_STORAGE_DIR environment variable names; a missing setting or file faults
// the task, as when offline. Main-thread continuations run on the engine stand-in's frame loop.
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

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>Runs the continuation on the engine's main thread, where scripts may call the engine.</summary>
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation) => task.ContinueWith(continuation, UnityEngine.Engine.MainThread);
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
