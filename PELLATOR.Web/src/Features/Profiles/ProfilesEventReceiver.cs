/*
 * Sets up user profile data when a feature scoped to a site collection is activated. It adds a
 * profile section, three plain profile properties, and a taxonomy group and term set, then a
 * fourth property bound to that term set. The value returned for the section is incremented before
 * each property call, so the properties take consecutive ids after it in call order. Deactivation
 * does nothing, so the profile and taxonomy set-up stays in place.
 */
using PELLATOR.Common;
using Microsoft.Office.Server.UserProfiles;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Taxonomy;
using System;
using System.Runtime.InteropServices;

namespace PELLATOR.Web.Features.Profiles
{
    /// <summary>
    /// This class handles events raised during feature activation, deactivation, installation, uninstallation, and upgrade.
    /// </summary>
    /// <remarks>
    /// The GUID attached to this class may be used during packaging and should not be modified.
    /// </remarks>

    [Guid("4168f217-8baf-4da2-a865-306901a38979")]
    public class ProfilesEventReceiver : SPFeatureReceiver
    {
        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            // The direct cast needs the feature to be scoped to a site collection; any other
            // parent throws InvalidCastException.
            var site = (SPSite)properties.Feature.Parent;

            var propertyInternalId = Common.Utilities.EnsureProfileSection(site, Constants.UserProfiles.Section.InternalName, Constants.UserProfiles.Section.DisplayName);

            // Worked example: if the section call returns 10, MyBio gets 11, EmployeeId 12,
            // ILikeTrees 13 and the term set property 14. Inserting, removing or moving a call
            // shifts every later id.
            Common.Utilities.EnsureUserProfileProperty(site, Constants.UserProfiles.MyBio.InternalName, Constants.UserProfiles.MyBio.DisplayName, propertyInternalId: ++propertyInternalId, length: Constants.UserProfiles.MyBio.Length, type: Constants.UserProfiles.MyBio.Type);
            Common.Utilities.EnsureUserProfileProperty(site, Constants.UserProfiles.EmployeeId.InternalName, Constants.UserProfiles.EmployeeId.DisplayName, propertyInternalId: ++propertyInternalId, length: Constants.UserProfiles.EmployeeId.Length, type: Constants.UserProfiles.EmployeeId.Type);
            // No length is passed here, so the helper's default for that parameter applies.
            Common.Utilities.EnsureUserProfileProperty(site, Constants.UserProfiles.ILikeTrees.InternalName, Constants.UserProfiles.ILikeTrees.DisplayName, propertyInternalId: ++propertyInternalId, type: Constants.UserProfiles.ILikeTrees.Type);

            var session = new TaxonomySession(site);
            var group = Common.Utilities.EnsureGroup(session, Constants.Taxonomy.GroupId, Constants.Taxonomy.GroupName);
            var termSet = Common.Utilities.EnsureTermSet(session, group, Constants.Taxonomy.TermSetId, null, null);

            // This call must come after the term set lookup above because it passes the term set
            // it returned.
            Common.Utilities.EnsureUserProfileProperty(site, Constants.UserProfiles.TermSet.InternalName, Constants.UserProfiles.TermSet.DisplayName, propertyInternalId: ++propertyInternalId, termSet: termSet);
        }

        /// <summary>
        /// Empty, so deactivating leaves the section, the properties, the group and the term set as
        /// they are.
        /// </summary>
        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
        }
    }
}
