/// <summary>
/// One selectable rider: Handle is the saved id ("mentality", "muscle", "round", "aero").
/// </summary>
[System.Serializable]
public class RiderData
{
    public string Handle;
    public string Name;
    public string Backstory;
}
