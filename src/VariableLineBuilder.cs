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
			// An Equal line with conditionTrue off evaluates as not equal.
			CodeLine.ConditionType shown = line.conditionType == CodeLine.ConditionType.Equal && !line.conditionTrue ? CodeLine.ConditionType.NotEqual : line.conditionType;
			return Localization.LocalizeText("IF") + " " + name + " " + CONDITION_OPERATORS[(int)shown] + " " + line.variableMod;
		}
		if (line.resetVariable)
		{
			return name + " = 0";
		}
		return name + (line.variableMod < 0 ? " -= " + -line.variableMod : " += " + line.variableMod);
	}
}
