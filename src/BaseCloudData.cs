/// <summary>
/// Serializable name and integer value pair, used as one row of a cloud sheet.
/// </summary>
[System.Serializable]
public class BaseCloudData
{
    public string name;
    public int value;
}
