/*
 * Returns the position of a randomly chosen assigned spawn point; integer Random.Range excludes
 * its upper bound, which keeps the index valid.
 */
using UnityEngine;
using System;

public interface IPlayerSpawnPositionProvider
{
    Vector3 GetPosition();
}

[Serializable]
public class PlayerRandomSpawnPositionProvider : MonoBehaviour, IPlayerSpawnPositionProvider {

    public Transform[] spawnPoints;

	public Vector3 GetPosition()
    {
        return spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)].position;
    }
}
