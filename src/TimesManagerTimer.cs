/// <summary>
/// A named timer that runs alongside the race timer, e.g. across a whole hardcore run.
/// </summary>
public class TimesManagerTimer
{
    public string name;
    public float time;
    public bool running;

    public TimesManagerTimer(string name)
    {
        this.name = name;
    }
}
