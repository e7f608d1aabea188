/*
 * Keeps a pool of bots in a distance ring around the player and spawns allies once. Start fills
 * waypoints that lie inside the ring. A coroutine then keeps refilling unused waypoints up to
 * maxActiveBots, spreading its distance tests across frames. Update checks a few bots each frame
 * and destroys any that have drifted past the outer radius, and RemoveBot frees a bot's waypoint
 * so it can be reused. spawnedTransforms holds one entry per occupied waypoint and is the count
 * both spawn paths compare with maxActiveBots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotManager : MonoBehaviour
{
    static private BotManager instance;
    public int currentStep = 0;
    public Transform wayPointsContainer;
    [HideInInspector]
    public Transform[] wayPoints;
    /// <summary>
    /// Waypoints that currently hold a bot; its Count is the live total that the respawn loop caps
    /// at maxActiveBots.
    /// </summary>
    public List<Transform> spawnedTransforms = new List<Transform>();
    public Transform allysPointsContainer;
    [HideInInspector]
    public Transform[] allysPoints;
    [HideInInspector]
    public List<Bot> bots = new List<Bot>();
    public float minBotSpawnDistance = 100.0f;
    public float maxBotSpawnDistance = 150.0f;
    public int maxActiveBots = 30;
    public int allysCount = 5;
    public int respawnSpeed = 10;
    /// <summary>
    /// Number of bots Update checks per frame.
    /// </summary>
    public int botCheckStep = 10;
    /// <summary>
    /// Squared radii, filled in Start, so distance tests can compare sqrMagnitude without a square
    /// root.
    /// </summary>
    private float sqrMaxBotDistance;
    private float sqrMinBotDistance;
    private Transform player;
    private Transform botContainer;

    /// <summary>
    /// Looked up lazily with FindObjectOfType; it stays null if no BotManager is in the scene.
    /// </summary>
    static public BotManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotManager>();
            }

            return instance;
        }
    }

    void Awake()
    {
        // Cached here because Initialize and the coroutine, both started from Start, read these
        // arrays.
        wayPoints = wayPointsContainer.Childs();
        allysPoints = allysPointsContainer.Childs();
    }

    void Start()
    {
        // Created before Initialize, which parents every bot and ally under it.
        botContainer = new GameObject("BotsContainer").transform;
        player = Player.Instance.transform;
        sqrMaxBotDistance = maxBotSpawnDistance * maxBotSpawnDistance;
        sqrMinBotDistance = minBotSpawnDistance * minBotSpawnDistance;
        Initialize();
        StartCoroutine(InstantiateBotsCoroutine());
    }

    void Update()
    {
        // Checks one slice per frame. With 25 bots and a step of 10, frames cover 0-9, 10-19 and
        // 20-24, then wrap back to 0.
        int stepStart = currentStep * botCheckStep;
        for (int i = stepStart; i < stepStart + botCheckStep && i < bots.Count; i += 1)
        {
            CheckBot(bots[i]);
        }
        currentStep += 1;
        // Wraps to the first slice once the next slice would start at or past the list end.
        if ((currentStep * botCheckStep) >= bots.Count)
        {
            currentStep = 0;
        }
    }

    void Initialize()
    {
        var wayPointsList = new List<Transform>(wayPoints);
        // i only advances on a spawn, but every tried waypoint is removed, so the loop ends after
        // maxActiveBots spawns or when no points are left.
        for (int i = 0; i < maxActiveBots && wayPointsList.Count > 0; )
        {
            var index = Random.Range(0, wayPointsList.Count);
            var spawnPoint = wayPointsList[index];
            var sqrDistance = (player.position - spawnPoint.position).sqrMagnitude;

            // Both bounds are strict, so a point lying exactly on either radius is skipped.
            if (sqrDistance > sqrMinBotDistance && sqrDistance < sqrMaxBotDistance)
            {
                var bot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), spawnPoint.position, spawnPoint.rotation, botContainer);
                bots.Add(bot);
                bot.spawnPoint = spawnPoint;
                spawnedTransforms.Add(spawnPoint);
                i += 1;
            }

            wayPointsList.RemoveAt(index);
        }

        for (int i = 0; i < allysCount; i += 1)
        {
            // Ally points can repeat, and allies are never added to bots, so Update never culls
            // them.
            var allyPoint = allysPoints.RandomItem();
            Instantiate(GamePrefabs.Instance.allys.RandomItem(), allyPoint.position.RandomizeXZ(2), allyPoint.rotation, botContainer);
        }
    }

    IEnumerator InstantiateBotsCoroutine()
    {
        while (true)
        {
            // Free candidates are rebuilt on each pass as the waypoints minus the occupied ones.
            var availableSpawnPoints = new List<Transform>(wayPoints);
            availableSpawnPoints.RemoveAll((o) => spawnedTransforms.Contains(o));
            // Yields once per pass, so a full pool or an empty candidate list still gives up the
            // frame instead of looping without pause.
            yield return null;

            var respawnCount = spawnedTransforms.Count;
            int respawnStep = 0;
            while (respawnCount < maxActiveBots && availableSpawnPoints.Count > 0)
            {
                var index = Random.Range(0, availableSpawnPoints.Count);
                var spawnPoint = availableSpawnPoints[index];
                var sqrDistance = (player.position - spawnPoint.position).sqrMagnitude;

                if (sqrDistance > sqrMinBotDistance && sqrDistance < sqrMaxBotDistance)
                {
                    var bot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), spawnPoint.position, spawnPoint.rotation, botContainer);
                    bots.Add(bot);
                    bot.spawnPoint = spawnPoint;
                    spawnedTransforms.Add(spawnPoint);
                    respawnCount++;
                }

                availableSpawnPoints.RemoveAt(index);
                respawnStep++;
                // With respawnSpeed 10, a frame is yielded after every 11 tested points, which
                // spreads the spawn work over time.
                if (respawnStep > respawnSpeed)
                {
                    respawnStep = 0;
                    yield return null;
                }
            }
        }
    }

    void CheckBot(Bot bot)
    {
        CheckBot(bot.gameObject);
    }

    void CheckBot(GameObject bot)
    {
        var sqrDistance = (player.position - bot.transform.position).sqrMagnitude;
        // Destroy alone leaves the entry in bots and spawnedTransforms; those lists shrink only
        // through RemoveBot.
        if (sqrDistance > sqrMaxBotDistance)
        {
            Destroy(bot);
        }
    }

    /// <summary>
    /// Tolerates null. It removes one copy of the bot's waypoint, so the respawn coroutine treats
    /// that point as free again.
    /// </summary>
    public void RemoveBot(Bot bot)
    {
        if (bot != null)
        {
            if (bot.spawnPoint != null)
            {
                spawnedTransforms.Remove(bot.spawnPoint);
            }

            bots.Remove(bot);
        }
    }
}
