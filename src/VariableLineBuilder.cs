/// <summary>
/// Builds the text of ChangeVar and Conditional code lines from their settings.
/// </summary>
public static class VariableLineBuilder
{
	private static readonly string[] CONDITION_OPERATORS = { "==", "!=", ">", "<" };

	public static string BuildLineText(CodeLine line)
	{
		string name = line.variable.name;
		if (line.type == CodeLine.LineType.Conditional)
		{
			return Localization.LocalizeText("IF") + " " + name + " " + CONDITION_OPERATORS[(int)line.conditionType] + " " + line.variableMod;
		}
		if (line.resetVariable)
		{
			return name + " = 0";
		}
		return name + (line.variableMod < 0 ? " -= " + -line.variableMod : " += " + line.variableMod);
	}
}
