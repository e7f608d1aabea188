/*
 * Pulls balance values from a cloud sheet and writes them into prefabs and managers. LoadData
 * stops early when no sheet id is set. Otherwise it can copy food stats into the listed Food
 * prefabs by name, then sets two money values on the game manager from shop rows. Last, it merges
 * reward rows through LoadGameRewards. Rows whose names match nothing are ignored, except reward
 * rows, which are appended.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudHelper : MonoBehaviour
{
    static private CloudHelper instance;
    [Header("Подгрузка значений еды из облака в префабы. Меняет префабы!")]
    public bool loadFoodParameters = false;
    /// <summary>
    /// Matched to Food rows by exact object name and edited in place.
    /// </summary>
    public List<Food> foodPrefabs;

    static public CloudHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CloudHelper>();
            }
            return instance;
        }
    }


    public void LoadData()
    {
        if (LANRIDOR.GameManager.balanceSheetId == null) return;

        
        if (loadFoodParameters)
        {
            var foodData = LANRIDORCloud.ReadSheet<FoodCloudData>(LANRIDOR.GameManager.balanceSheetId, "Food");
            if (foodData != null)
            {
                foreach (var data in foodData)
                {
                    var food = foodPrefabs.Find(o => o.name.Equals(data.name));
                    if (food != null)
                    {
                        food.healthRestore = data.health;
                        food.satietyRestore = data.satiety;
                        food.isSpecial = data.isSpecial;
                    }
                }
            }
        }

        var shopData = LANRIDORCloud.ReadSheet<BaseCloudData>(LANRIDOR.GameManager.balanceSheetId, "ShopParameters");
        if (shopData != null)
        {
            List<BaseCloudData> list = new List<BaseCloudData>(shopData);

            if (list != null)
            {
                // Only these two named rows are read; any other rows in this sheet are ignored.
                var reward = list.Find(o => o.name.Equals("REWARD"));
                if (reward != null)
                {
                    LANRIDOR.GameManager.Instance.standartReward = reward.value;
                }

                var amazon = list.Find(o => o.name.Equals("AMAZON"));
                if (amazon != null)
                {
                    LANRIDOR.GameManager.Instance.paidVersionStartMoney = amazon.value;
                }
            }
        }


        LoadGameRewards();
    }

    /// <summary>
    /// Relies on the caller having checked balanceSheetId, as LoadData does. Existing rewards take
    /// the cloud value, unknown names are added, and local rewards missing from the sheet keep
    /// their values.
    /// </summary>
    public void LoadGameRewards()
    {
        var data = LANRIDORCloud.ReadSheet<BaseCloudData>(LANRIDOR.GameManager.balanceSheetId, "Rewards");
        if (data != null)
        {
            var localRewards = GameRewardsController.Instance.rewards;
            foreach (var item in data)
            {
                var localEntry = localRewards.Find((o) => o.name.Equals(item.name));
                if (localEntry != null)
                {
                    localEntry.value = item.value;
                }
                else
                {
                    localRewards.Add(new GameRewardsController.Reward(item.name, item.value));
                }
            }
        }
    }

    /// <summary>
    /// Row shape of the Food sheet; each name must equal a prefab's name to have any effect.
    /// </summary>
    [System.Serializable]
    public class FoodCloudData
    {
        public string name;
        public float health;
        public float satiety;
        public bool isSpecial;
    }
}
