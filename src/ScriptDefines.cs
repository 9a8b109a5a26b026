/// <summary>
/// Build switches.
/// </summary>
public static class ScriptDefines
{
	public const bool STEAM_BUILD = true;
}
