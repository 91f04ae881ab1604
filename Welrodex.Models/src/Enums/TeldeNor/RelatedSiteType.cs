/*
 * Defines eight related-site groupings with explicit values 0 to 7, so each topic keeps a fixed
 * number.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum RelatedSiteType
{
    DeiAndAntiExtremism = 0,
    EducationResources = 1,
    GeneralCareerAndCredentialingInformation = 2,
    ResourceSitesForVeterans = 3,
    ResourcesForCredentialingCosts = 4,
    TestVendors = 5,
    TranslatingNavyKnowledgeToTheCivilianWorld = 6,
    UsNavyRecruitingAndTransition = 7
}
