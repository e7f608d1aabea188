/*
 * Asset loaded from Resources that maps event names to name patterns; ClosestValue picks the event
 * whose patterns match the most of the given names.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Flurry Kostyl Config", fileName = "FlurryKostylCfg")]
public class FlurryKostylCfg : ScriptableObject
{
    private static FlurryKostylCfg _instance;

    public static FlurryKostylCfg Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = Resources.Load<FlurryKostylCfg>("FlurryKostylCfg");
            }

            return _instance;
        }
    }

    [System.Serializable]
    public struct StringPair
    {
        public string Event;
        public string GameObjSearchName;
    }

    public List<StringPair> availableEvents;

    public string ClosestValue(List<string> parents)
    {
        var scored = availableEvents.Select(x =>
        {
            // Patterns are split on semicolons, stripped of spaces and lowercased, while parent
            // names are compared exactly as given.
            var tags = x.GameObjSearchName.Split(new[] { ";" }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Replace(" ", string.Empty).ToLower().Trim()); 

            return new KeyValuePair<string, int>(
                x.Event,
                parents.Count(p => tags.Any(s =>
                    s.StartsWith("*") && s.EndsWith("*") ?
                        p.Contains(s.Replace("*", string.Empty)) :
                    s.StartsWith("*") ? 
                        p.EndsWith(s.Replace("*", string.Empty)) : 
                        s.EndsWith("*") ? 
                            p.StartsWith(s.Replace("*", string.Empty)) :
                            p.Contains(s)))
            );            
        });

        // Ties and all-zero scores return the earliest event; an empty availableEvents list makes
        // Max throw.
        var max = scored.Max(x => x.Value);
        return scored.FirstOrDefault(x => x.Value == max).Key;
    }
}
