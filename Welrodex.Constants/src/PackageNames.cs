namespace Welrodex.Constants;

/// <summary>
/// Constant string values used only for identification of applications.
/// </summary>
public static class PackageNames
{
	/// <summary>
	/// The name of the CENSECFOR Toolbox package.
	/// </summary>
	public const string CensecforToolbox = "mil.navy.censecfor";

	/// <summary>
	/// The name of the CIWT Knowledge Port package.
	/// </summary>
	public const string CiwtKnowledgePort = "mil.navy.ciwt";

	/// <summary>
	/// The name of the CNATRA Habit Package.
	/// </summary>
	public const string CnatraHabit = "mil.navy.cnatrahabit";

	/// <summary>
	/// The name of the package used for CSS NRTC courses.
	/// </summary>
	public const string CssNrtc = "mil.navy.centerforservicesupport";

	/// <summary>
	/// The name of the Domestic Violence & Prevention mobile app package.
	/// </summary>
	public const string DomesticViolencePrevention = "com.tracen.domviol";

	/// <summary>
	/// The name of the DON All Modules Package.
	/// </summary>
	public const string DonAp = "mil.navy.ncap";

	/// <summary>
	/// The name of the Financial Management Systems (FMS) Calculator package.
	/// </summary>
	public const string FmsCalculator = "com.tracen.fmscalculator";

	/// <summary>
	/// The name of the Foreign Culture Guide package.
	/// </summary>
	public const string ForeignCultureGuide = "mil.navy.clrec";

	/// <summary>
	/// The name of the My Navy Family package.
	/// </summary>
	public const string MyNavyFamily = "mil.navy.mynavyfamily";

	/// <summary>
	/// The name of the My Navy Financial Literacy package.
	/// </summary>
	public const string MyNavyFinancialLiteracy = "mil.navy.blendedretirement";

	/// <summary>
	/// The name of the My Navy Uniforms package.
	/// </summary>
	public const string MyNavyUniforms = "mil.navy.opnav";

	/// <summary>
	/// The name of the NAVSEA Mobile package.
	/// </summary>
	public const string NavseaMobile = "mil.navy.navsea";

	/// <summary>
	/// The name of the TeldeNor package.
	/// </summary>
	public const string TeldeNor = "com.tracen.teldenor";

	/// <summary>
	/// The name of the Navy College Program package.
	/// </summary>
	public const string NavyCollegeProgram = "mil.navy.voled";

	/// <summary>
	/// The name of the Navy Life Skills Reach Back package.
	/// </summary>
	public const string NavyLifeSkillsReachBack = "com.tracen.lifeskills";

	/// <summary>
	/// The name of the New To The Navy package.
	/// </summary>
	public const string NewToTheNavy = "com.tracen.newtothenavyguide";

	/// <summary>
	/// The name of the Opsec package.
	/// </summary>
	public const string Opsec = "com.tracen.opsec";

	/// <summary>
	/// The name of the Official Navy Physical Fitness Assessment (PFA) Calculator package.
	/// </summary>
	public const string OfficialNavyPfa = "mil.navy.pfacalculator";

	/// <summary>
	/// The name of the Operational Risk Management (ORM) package.
	/// </summary>
	public const string OperationalRiskManagement = "mil.navy.orm";

	/// <summary>
	/// The name of the Personally Identifiable Information package.
	/// </summary>
	public const string PiiAwareness = "com.tracen.pii";

	/// <summary>
	/// The name of the Processes Maintenance Knowledge Exchange Environment (PMKEE) Book package.
	/// </summary>
	public const string Pmkee = "mil.navy.pmkee";

	/// <summary>
	/// The name of the Pregnancy and Parenthood package.
	/// </summary>
	public const string PregnancyAndParenthood = "com.tracen.pregnancyandparenthood";

	/// <summary>
	/// The name of the Records Management package.
	/// </summary>
	public const string RecordsManagement = "com.tracen.recordsmanagement";

	/// <summary>
	/// The name of the Seabees RTMS package.
	/// </summary>
	public const string SeabeesRtms = "mil.navy.seabees";

	/// <summary>
	/// The name of the Shellback package.
	/// </summary>
	public const string Shellback = "com.tracen.edivo";

	/// <summary>
	/// The name of the QUAVIDOR Standards of Conduct package.
	/// </summary>
	public const string QuavidorStandardsOfConduct = "mil.navy.quavidor";

	/// <summary>
	/// The name of the WarriorToughness package.
	/// </summary>
	public const string WarriorToughness = "mil.navy.warriortoughness";
}
