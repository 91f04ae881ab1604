/*
 * Moves back or forward asynchronously, relative to a LinkContext.
 */
using Welrodex.Models.Generic;

namespace Welrodex.Navigation;

public interface ILearningCourseNavigationService
{
    Task Back(LinkContext ownerLink);
    Task Forward(LinkContext ownerLink);
}
