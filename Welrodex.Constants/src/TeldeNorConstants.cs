/*
 * Holds fixed values for the TeldeNor feature: two external page addresses and relative paths to
 * icon images under html/. It also holds the data folder, a field delimiter and the .dat file
 * names, plus link captions paired with Guid ids. The rest are category Guids, and display titles
 * with the local HTML pages shown for them. Strings and the delimiter are compile-time constants
 * inlined into callers. The Guids are static readonly fields created once when the class is first
 * used, because Guid cannot be const.
 */
namespace Welrodex.Constants;

public static class TeldeNorConstants
{
    /// <summary>
    /// Ends with '/', so text appended to it lands after the slash; TeldeNorUrl is a complete page
    /// address.
    /// </summary>
    public const string CivEquivUrl = "https://www.mynextmove.org/vets/profile/summary/";
    public const string TeldeNorUrl = "https://www.cool.osd.mil/usn/index.html";

    #region Icons

    // COOL Feature Constants

    public const string AboutIcon = "html/images/emcms-assets/selection.png";
    /// <summary>
    /// Icon paths are relative, start at html/ and carry no scheme. Most of those below sit in
    /// html/images/category_icons, the rest directly in html/images.
    /// </summary>
    public const string BibIcon = "html/images/category_icons/bib.png";
    public const string CivEquivIcon = "html/images/civilian_icon.png";
    public const string CivilianRelatedOccupationIcon = "html/images/category_icons/mynextmove.png";
    public const string CredentialIcon = "html/images/category_icons/credentials.png";
    public const string FedOccIcon = "html/images/federal_icon.png";
    public const string GiBillIcon = "html/images/gibill_icon.png";
    public const string JstIcon = "html/images/category_icons/jst.png";
    public const string MscIcon = "html/images/msc_icon.png";
    public const string NavyBuckIcon = "html/images/navybucks_icon.png";
    public const string RatingInformationCardIcon = "html/images/category_icons/ratinginformationcard.png";
    public const string LadrIcon = "html/images/category_icons/ladr.png";
    public const string OptionalSearchIcon = "html/images/category_icons/optional_search.png";
    public const string RelatedSiteIcon = "html/images/category_icons/related_sites.png";
    public const string UsmapIcon = "html/images/category_icons/usmap.png";

    #endregion
    
    #region File Constants
    
    /// <summary>
    /// A folder name only, not a full path; the file names below carry no folder either.
    /// </summary>
    public const string DefaultDataFolder = "COOLData";
    /// <summary>
    /// Declared as char, so it fits char overloads such as string.Split(char) directly.
    /// </summary>
    public const char DataDelimiter = '|';
    /// <summary>
    /// Every file name shares the COOL_ prefix and the .dat extension. Keep the exact casing, since
    /// file lookups can be case-sensitive.
    /// </summary>
    public const string CareerFileName = "COOL_Career.dat";
    public const string CivEquivFileName = "COOL_CivEquiv.dat";
    public const string CredentialsFileName = "COOL_Credentials.dat";
    /// <summary>
    /// The stored name COOL_MOCCE.dat does not follow the field name, so search by the literal when
    /// tracing where this file is used.
    /// </summary>
    public const string CredentialMappingFileName = "COOL_MOCCE.dat";
    public const string DocumentsFileName = "COOL_Documents.dat";
    public const string FedOccFileName = "COOL_FedOcc.dat";
    public const string JobsFileName = "COOL_Jobs.dat";
    public const string MocFileName = "COOL_MOC.dat";
    public const string MscFileName = "COOL_MSC.dat";
    public const string UsmapFileName = "COOL_USMAP.dat";
    public const string CareerAreaFileName = "COOL_CareerAreas.dat";
    public const string CareerAreaMappingFileName = "COOL_CareerAreaMOCs.dat";
    public const string InDemandCertFileName = "COOL_IndemandCerts.dat";
    public const string InDemandMarinerLicFileName = "COOL_IndemandMarinerLic.dat";
    public const string RelatedSitesFileName = "COOL_RelatedSites.dat";

    #endregion
    
    #region Link Constants
    
    #region Link Text Constants
    
    /// <summary>
    /// Caption strings; each pairs with the ...LinkId Guid of the same stem further down, a pairing
    /// kept only by naming.
    /// </summary>
    public const string DeiAndAntiExtremismLinkText = "Diversity, Equity and Inclusion, and Anti-Extremism";
    public const string EducationResourcesLinkText = "Education Resources";
    public const string GeneralCareerAndCredentialingInformationLinkText = "General Career and Credentialing Information";
    public const string InDemandByCareerEnlistedLinkText= "In Demand By Career Area - Enlisted";
    public const string InDemandByCareerOfficerLinkText= "In Demand By Career Area - Officer";
    public const string NavyCareerAreaEnlistedLinkText= "Navy Career Area - Enlisted";
    public const string NavyCareerAreaOfficerLinkText= "Navy Career Area - Officer";
    public const string ResourceSitesForVeteransLinkText= "Resource Sites for Veterans";
    public const string ResourcesForCredentialingCostsLinkText= "Resources for Credentialing Costs";
    public const string TestVendorsLinkText = "Test Vendors";
    public const string TranslatingNavyKnowledgeToTheCivilianWorldLinkText= "Translating Navy Knowledge to the Civilian World";
    public const string UsNavyRecruitingAndTransitionLinkText = "U.S. Navy Recruiting and Transition";

    #endregion
    
    #region Link ID Constants
    
    /// <summary>
    /// Each Guid literal is parsed by the Guid(string) constructor when the class initialises. A
    /// malformed one would throw there, and reading any static readonly field of the class would
    /// then fail with TypeInitializationException.
    /// </summary>
    public static readonly Guid BibliographyCategoryId = new ("cbd2c9f2-7647-4254-ac7a-1632f1baf6ea");
    public static readonly Guid CareerCategoryId = new ("716f384f-25ce-4811-903c-d3ed8ed32077");
    public static readonly Guid CivilianRelatedOccupationCategoryId = new ("19dc8991-1b05-42cd-bda8-eb3e3c9ce877");
    public static readonly Guid CredentialCategoryId = new ("58e0f5da-43a6-482c-981d-ddd4b1f92b30");
    public static readonly Guid JobsCategoryId = new ("745cbc41-ee2c-4f37-a707-f0ee2d4d6bd7");
    public static readonly Guid JstCategoryId = new ("f8ff3e22-1b08-4ad0-8133-56ee5f0a1f3e");
    public static readonly Guid LadrCategoryId = new ("9d10e12e-1182-437c-aa11-408471788e1e");
    public static readonly Guid MocCategoryId = new ("fc615ea4-e4e0-42ea-8b11-23e80b986565");
    public static readonly Guid OptionalSearchesCategoryId = new ("c71ae2ea-ee23-42e3-a4a9-7db976c36655");
    public static readonly Guid RatingInfoCategoryId = new ("f567f2bc-ac82-4c9e-b685-e5c25f8f0a8f");
    public static readonly Guid RelatedSitesCategoryId = new ("bbfafdb8-6592-4522-83e4-547130767ab3");
    public static readonly Guid UsmapCategoryId = new ("4903cbb7-c9d7-4821-acf3-956af802930c");
    /// <summary>
    /// From here on the Guids identify links rather than categories, one for each caption in the
    /// link text region.
    /// </summary>
    public static readonly Guid DeiAndAntiExtremismLinkId = new ("8fadbbbe-1519-462a-b151-4d1247fd4d03");
    public static readonly Guid EducationResourcesLinkId= new ("6519a516-e941-4be5-8bba-282be9b2ef08");
    public static readonly Guid GeneralCareerAndCredentialingInformationLinkId= new ("f1042733-7c6b-4eba-8584-ec6df6c69dfe");
    public static readonly Guid InDemandByCareerEnlistedLinkId= new ("9d733de0-c6df-4b33-b40d-ab781fc10bfb");
    public static readonly Guid InDemandByCareerOfficerLinkId= new ("9eca41cb-1a6e-4a8e-81b0-3a5f6c4561c8");
    public static readonly Guid NavyCareerAreaEnlistedLinkId= new ("49954375-5526-481f-bc66-4d14aeea098a");
    public static readonly Guid NavyCareerAreaOfficerLinkId= new ("3a2e8e38-c288-4f2c-913e-c89c31f0df73");
    public static readonly Guid ResourceSitesForVeteransLinkId= new ("02bcd0d9-0fb3-4ce5-99c1-ea0171661130");
    public static readonly Guid ResourcesForCredentialingCostsLinkId= new ("d53d1171-a900-4131-9bc5-6c58ad0a6822");
    public static readonly Guid TestVendorsLinkId = new ("5fedf14a-5d25-4f53-85d3-e8777fd3f4b3");
    public static readonly Guid TranslatingNavyKnowledgeToTheCivilianWorldLinkId= new ("cba7be19-86f3-4e97-813d-d6bce5612c0e");
    public static readonly Guid UsNavyRecruitingAndTransitionLinkId= new ("e4d01fc5-fedc-4327-bb7c-ab444457d532");
    
    #endregion
    
    #endregion
    
    #region Category Constants
    
    /// <summary>
    /// Ids for three groups whose Civilian, Federal and Military display and source constants share
    /// these stems below.
    /// </summary>
    public static readonly Guid CivilianId = new("438fa7fa-4d56-4956-a364-2a8d61d52b67");
    public static readonly Guid FederalId = new("3d3c7c4f-8f6a-4d4a-b89a-6ffb71a47a6c");
    public static readonly Guid MilitaryId = new("7ca94b37-da20-43fb-92b0-b520ea69b000");
    
    #endregion
    
    #region About Display & Source Constants

    /// <summary>
    /// Each feature gets a display title in ...Text and, where one is defined, the relative HTML
    /// page shown for it in ...Source.
    /// </summary>
    public const string UsmapText = "USMAP";
    public const string UsmapSource = "html/about_usmap.html";

    public const string CivilianRelatedOccupationText = "Civilian Related Occupations";

    /// <summary>
    /// Civilian, Federal and Military all point to the same about page.
    /// </summary>
    public const string CivilianText = "Civilian";
    public const string CivilianSource = "html/about_civilian_related_jobs.html";
    public const string FederalText = "Federal";
    public const string FederalSource = "html/about_civilian_related_jobs.html";
    public const string MilitaryText = "Military";
    public const string MilitarySource = "html/about_civilian_related_jobs.html";

    public const string CredentialText = "Credentials";

    /// <summary>
    /// Contains the ® sign, a non-ASCII character, so the source file's encoding must keep it
    /// intact.
    /// </summary>
    public const string GiBillText = "Gi Bill®";
    public const string GiBillSource = "html/about_gi_bill.html";
    public const string NavyBucksText = "Navy Bucks";
    public const string NavyBucksSource = "html/about_navy_bucks.html";

    public const string BibText = "Advancement Exam Bibliography";
    public const string BibSource = "html/about_bib.html";

    /// <summary>
    /// Its page constant is LadrsSource, not LadrSource.
    /// </summary>
    public const string LadrText = "LaDR/OaRS";
    public const string LadrsSource = "html/about_ladrs.html";

    public const string JstText = "JST";
    public const string JstSource = "html/about_jst.html";

    public const string RatingInformationCardText = "Rating Information Card";
    public const string RatingInformationCardSource = "html/about_rating_information_card.html";

    #endregion
}
