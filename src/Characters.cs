/*
 * Serializable records giving each playable character an id, prefab, cost and start-unlock flag,
 * plus a ScriptableObject asset that holds the list.
 */
using UnityEngine;

[System.Serializable]
public class Character
{

    public uint id;
    public GameObject prefab;
    public uint cost;
    public bool unlockedFromStart;
}

[System.Serializable]
public class Characters : ScriptableObject
{
    public Character[] charactersList;
}
