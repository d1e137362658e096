/// <summary>
/// Specializes AScene for LogoBehaviour and adds no members of its own.
/// </summary>
public class LogosScreenManager : AScene<LogoBehaviour>{}
