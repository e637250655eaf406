/*
 * Returns fixed English text for time-description keys, the phrases used to say how far a time
 * lies in the past or future. Each key constant's value is its own name, and GetText switches over
 * these constants, so passing any of them returns its text. Base phrases carry format
 * placeholders: {0} for the unit word and, in the numerical forms, {1} for a count. Formatting the
 * numerical-past phrase with the plural hour word and 3 yields "Around 3 hours ago". Singular and
 * plural unit keys are separate, so the caller picks the form.
 */
using System;
using System.Collections.Generic;

public static class Localizer
{
	/// <summary>
	/// Base phrases: Single, Few and Many only use the unit, while Numerical also needs the count.
	/// </summary>
	public const string TimeThreshold_Base_Now				= "TimeThreshold_Base_Now";
	public const string TimeThreshold_Base_SinglePast		= "TimeThreshold_Base_SinglePast";
	public const string TimeThreshold_Base_FewPast			= "TimeThreshold_Base_FewPast";
	public const string TimeThreshold_Base_ManyPast			= "TimeThreshold_Base_ManyPast";
	public const string TimeThreshold_Base_NumericalPast	= "TimeThreshold_Base_NumericalPast";
	public const string TimeThreshold_Base_SingleFuture		= "TimeThreshold_Base_SingleFuture";
	public const string TimeThreshold_Base_FewFuture		= "TimeThreshold_Base_FewFuture";
	public const string TimeThreshold_Base_ManyFuture		= "TimeThreshold_Base_ManyFuture";
	public const string TimeThreshold_Base_NumericalFuture	= "TimeThreshold_Base_NumericalFuture";

	/// <summary>
	/// Singular unit words, used with the Single phrases where the count is one.
	/// </summary>
	public const string TimeThreshold_Second				= "TimeThreshold_Second";
	public const string TimeThreshold_Minute				= "TimeThreshold_Minute";
	public const string TimeThreshold_Hour					= "TimeThreshold_Hour";
	public const string TimeThreshold_Day					= "TimeThreshold_Day";
	public const string TimeThreshold_Week					= "TimeThreshold_Week";
	public const string TimeThreshold_Month					= "TimeThreshold_Month";
	public const string TimeThreshold_Year					= "TimeThreshold_Year";
	public const string TimeThreshold_Decade				= "TimeThreshold_Decade";
	public const string TimeThreshold_Century				= "TimeThreshold_Century";
	public const string TimeThreshold_Millenium				= "TimeThreshold_Millenium";

	/// <summary>
	/// Plural unit words, used with the Few, Many and Numerical phrases.
	/// </summary>
	public const string TimeThreshold_Seconds				= "TimeThreshold_Seconds";
	public const string TimeThreshold_Minutes				= "TimeThreshold_Minutes";
	public const string TimeThreshold_Hours					= "TimeThreshold_Hours";
	public const string TimeThreshold_Days					= "TimeThreshold_Days";
	public const string TimeThreshold_Weeks					= "TimeThreshold_Weeks";
	public const string TimeThreshold_Months				= "TimeThreshold_Months";
	public const string TimeThreshold_Years					= "TimeThreshold_Years";
	public const string TimeThreshold_Decades				= "TimeThreshold_Decades";
	public const string TimeThreshold_Centuries				= "TimeThreshold_Centurys";
	public const string TimeThreshold_Millenia				= "TimeThreshold_Millenia";

	/// <summary>
	/// The Error key is for a failed threshold comparison; ElementError is for a value that matches
	/// no time unit.
	/// </summary>
	public const string TimeThreshold_Error					= "TimeThreshold_Error";
	public const string TimeThreshold_ElementError			= "TimeThreshold_ElementError";

	static Dictionary<string, int> keyLookup;
	
	/// <summary>
	/// An unknown key or null matches no case and returns an empty string, not an error.
	/// </summary>
	public static string GetText(string key)
	{
		string s = String.Empty;
		switch (key)
		{
			case TimeThreshold_Base_Now:
				s = "Now";
				break;
			case TimeThreshold_Base_SinglePast:
				s = "A {0} ago";
				break;
			case TimeThreshold_Base_FewPast:
				s = "A few {0} ago";
				break;
			case TimeThreshold_Base_ManyPast:
				s = "Many {0} ago";
				break;
			case TimeThreshold_Base_NumericalPast:
				s = "Around {1} {0} ago";
				break;
			case TimeThreshold_Base_SingleFuture:
				s = "A {0} from now";
				break;
			case TimeThreshold_Base_FewFuture:
				s = "A few {0} from now";
				break;
			case TimeThreshold_Base_ManyFuture:
				s = "Many {0} from now";
				break;
			case TimeThreshold_Base_NumericalFuture:
				s = "Around {1} {0}  from now";
				break;
			case TimeThreshold_ElementError:
				s = "ERROR:- Doesnt correspond to any time element";
				break;
			case TimeThreshold_Second:
				s = "second";
				break;
			case TimeThreshold_Seconds:
				s = "seconds";
				break;
			case TimeThreshold_Minute:
				s = "minute";
				break;
			case TimeThreshold_Minutes:
				s = "minutes";
				break;
			case TimeThreshold_Hour:
				s = "hour";
				break;
			case TimeThreshold_Hours:
				s = "hours";
				break;
			case TimeThreshold_Day:
				s = "day";
				break;
			case TimeThreshold_Days:
				s = "days";
				break;
			case TimeThreshold_Week:
				s = "week";
				break;
			case TimeThreshold_Weeks:
				s = "weeks";
				break;
			case TimeThreshold_Month:
				s = "month";
				break;
			case TimeThreshold_Months:
				s = "months";
				break;
			case TimeThreshold_Year:
				s = "year";
				break;
			case TimeThreshold_Years:
				s = "years";
				break;
			case TimeThreshold_Decade:
				s = "decade";
				break;
			case TimeThreshold_Decades:
				s = "decades";
				break;
			case TimeThreshold_Century:
				s = "century";
				break;
			case TimeThreshold_Centuries:
				s = "centuries";
				break;
			case TimeThreshold_Millenium:
				s = "millenium";
				break;
			case TimeThreshold_Millenia:
				s = "millenia";
				break;
			case TimeThreshold_Error:
				s = "ERROR :- Threshold comparison not found";
				break;
		}
		return s;
	}
}
