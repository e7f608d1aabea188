/*
 * Spawns randomly chosen prefabs at child points of configured containers and keeps watch over
 * them. On Awake each GameItem spawns its objects under its own container, and each spawned object
 * is recorded along with the point it used. Every three seconds a coroutine asks each GameItem to
 * check one recorded object. If that object has been destroyed, the item may respawn it and
 * returns the freed point to the pool of free points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GamePrefabs : MonoBehaviour
{
    [Serializable]
    public class GameItem
    {
        public string name;
        public string tag;
        public GameObject[] items;
        public Transform pointsContainer;
        public bool spawnAll = true;
        public int spawnCount;
        public bool randomYRotation = true;
        public bool keepCount;

        /// <summary>
        /// Spawned objects paired with their points, and the points still free for random picks;
        /// both are created on the first Spawn call.
        /// </summary>
        private List<Spawned> spawned;
        private List<Transform> usefulPoints;
        [HideInInspector]
        public Transform container;
        [HideInInspector]
        public Transform[] points;
        /// <summary>
        /// Index of the next entry that CheckSpawned will inspect; it steps through one entry per
        /// call and wraps to zero past the end.
        /// </summary>
        private int checkIndex;

        public void Spawn()
        {
            points = pointsContainer.Childs();
            // Only the first call creates the container and lists; later calls reuse them, so the
            // free-point list is never rebuilt.
            if (container == null)
            {
                container = new GameObject(name).transform;
                container.parent = GamePrefabs.Instance.transform;
                usefulPoints = new List<Transform>(points);
                spawned = new List<Spawned>();
            }

            if (spawnAll)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    SpawnItem(points[i]);
                }
            }
            else
            {
                // Each spawn removes its point from usefulPoints, so with 5 points and spawnCount
                // 3 the three picks come from a shrinking pool.
                for (int i = 0; i < spawnCount; i++)
                {
                    SpawnItem(usefulPoints.RandomItem());
                }
            }
        }

        void SpawnItem(Transform point)
        {
            Quaternion rot = randomYRotation ? QuaternionExtensions.RandomYRotation() : point.rotation;

            var spawnedObject = GameObject.Instantiate(items.RandomItem(), point.position, rot);
            spawnedObject.transform.parent = container;
            // An empty tag leaves the prefab's own tag in place.
            if (!string.Equals(tag, string.Empty))
                spawnedObject.tag = tag;

            spawned.Add(new Spawned(spawnedObject, point));
            usefulPoints.Remove(point);
        }

        /// <summary>
        /// Inspects a single entry per call; with 10 entries and the 3-second loop, one full pass
        /// takes about 30 seconds.
        /// </summary>
        public void CheckSpawned()
        {
            if (checkIndex >= spawned.Count || checkIndex < 0)
            {
                checkIndex = 0;
                return;
            }
            if (spawned[checkIndex].go == null)
            {
                // Picks before the freed point is returned, so the respawn lands elsewhere if
                // another point is free; with none free it goes back on the freed point.
                bool reuseFreedPoint = keepCount && usefulPoints.Count == 0;
                if (keepCount)
                {
                    // The new entry is appended at the end, so the RemoveAt below still removes
                    // the destroyed entry.
                    SpawnItem(reuseFreedPoint ? spawned[checkIndex].point : usefulPoints.RandomItem());
                }
                if (!reuseFreedPoint)
                    usefulPoints.Add(spawned[checkIndex].point);
                spawned.RemoveAt(checkIndex);
                // The decrement cancels the increment below, so the entry that shifts into this
                // index is checked next.
                checkIndex--;
            }
            checkIndex++;
        }

        public class Spawned
        {
            public GameObject go;
            public Transform point;

            public Spawned(GameObject _go, Transform _point)
            {
                go = _go;
                point = _point;
            }
        }
    }

    private static GamePrefabs instance;

    /// <summary>
    /// Finds the scene's instance the first time it is read and caches it.
    /// </summary>
    public static GamePrefabs Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePrefabs>();
            }
            return instance;
        }
    }

    public List<GameItem> items;
    public Bot[] bots;
    public GameObject[] allys;
    public GameObject makeChildParticles;
    public GameObject childBot;
    public GameObject childGrowUpParticles;
    public GameObject mapMark;
    public GameObject mannequinCamera;

    /// <summary>
    /// Spawning in Awake creates the lists before the coroutine started in Start calls
    /// CheckSpawned.
    /// </summary>
    void Awake()
    {
        foreach (var item in items)
        {
            item.Spawn();
        }
    }

    void Start()
    {
        StartCoroutine(CheckSpawnedProcess());
    }

    /// <summary>
    /// One wait object is reused on every loop.
    /// </summary>
    YieldInstruction checkDelay = new WaitForSeconds(3f);

    IEnumerator CheckSpawnedProcess()
    {
        while (true)
        {
            yield return checkDelay;
            foreach (var item in items)
            {
                item.CheckSpawned();
            }
        }
    }
}
