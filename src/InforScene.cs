/*
 * Serializable records describing a mission: its name, its challenge, and a list of objects to
 * place, each with a name plus position, rotation and scale.
 */
using UnityEngine;

[System.Serializable]
[SerializeField]
public class InforScene
{
    public string nameMission;

    public InforGameonject[] infor;

    public Challenge chalenge;

    public InforScene(string _nameMission, InforGameonject[] _infor, Challenge _chalenge)
    {
        nameMission = _nameMission;
        infor = _infor;
        chalenge = _chalenge;
    }
}

[System.Serializable]
[SerializeField]
public class InforGameonject
{
    public string name;
    public Vector3 position;
    public Vector3 rotation;
    public Vector3 scale;

    public InforGameonject(string _name, Vector3 pos, Vector3 rota, Vector3 _scale)
    {
        name = _name;
        position = pos;
        rotation = rota;
        scale = _scale;
    }
}
