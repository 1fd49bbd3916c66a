// Stand-in for SharePoint Server 2013 user profiles (Microsoft.Office.Server.UserProfiles): one profile store in the
// farm, in memory: core properties and sections, their user profile type and default subtype properties.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Taxonomy;

namespace Microsoft.Office.Server.UserProfiles
{
    /// <summary>
    /// All managers share three static lists, whatever service context they are given, so each
    /// manager sees every property added in the process. A core property is created first, then
    /// wrapped as a profile type property, then as a default subtype property, and a subtype
    /// property's display order is its place in its list. The properties' Commit methods do
    /// nothing.
    /// </summary>
    public enum ProfileType { User }

    public enum MultiValueSeparator { Unknown }

    public enum PrivacyPolicy { OptIn, OptOut }

    public enum Privacy { NotSet, Public }

    static class ProfileStore
    {
        internal static readonly List<CoreProperty> Core = new List<CoreProperty>();
        internal static readonly List<ProfileTypeProperty> Type = new List<ProfileTypeProperty>();
        /// <summary>The default subtype's properties in display order.</summary>
        internal static readonly List<ProfileSubtypeProperty> Subtype = new List<ProfileSubtypeProperty>();
    }

    public class UserProfileConfigManager
    {
        public UserProfileConfigManager(SPServiceContext serviceContext) { }

        public ProfilePropertyManager ProfilePropertyManager { get; } = new ProfilePropertyManager();
    }

    public class ProfilePropertyManager
    {
        public CorePropertyManager GetCoreProperties() { return new CorePropertyManager(); }

        public ProfileTypePropertyManager GetProfileTypeProperties(ProfileType type) { return new ProfileTypePropertyManager(); }
    }

    public class UserProfileManager
    {
        public UserProfileManager(SPServiceContext serviceContext) { }

        public ProfileSubtypePropertyManager DefaultProfileSubtypeProperties { get; } = new ProfileSubtypePropertyManager();
    }

    public class CorePropertyManager
    {
        public CoreProperty Create(bool isSection) { return new CoreProperty { IsSection = isSection }; }

        public void Add(CoreProperty property)
        {
            if (ProfileStore.Core.Any(p => p.Name == property.Name)) throw new InvalidOperationException(string.Format("The property {0} already exists.", property.Name));
            ProfileStore.Core.Add(property);
        }

        public CoreProperty GetSectionByName(string name) { return ProfileStore.Core.FirstOrDefault(p => p.IsSection && p.Name == name); }

        public CoreProperty GetPropertyByName(string name) { return ProfileStore.Core.FirstOrDefault(p => !p.IsSection && p.Name == name); }
    }

    public class CoreProperty
    {
        public bool IsSection { get; internal set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public int Length { get; set; }
        public TermSet TermSet { get; set; }
        public bool IsMultivalued { get; set; }
        public MultiValueSeparator Separator { get; set; }
        public bool IsAlias { get; set; }
        public bool IsSearchable { get; set; }

        public void Commit() { }
    }

    public class ProfileTypePropertyManager
    {
        public ProfileTypeProperty Create(CoreProperty coreProperty) { return new ProfileTypeProperty(coreProperty); }

        public void Add(ProfileTypeProperty property) { ProfileStore.Type.Add(property); }

        public ProfileTypeProperty GetPropertyByName(string name) { return ProfileStore.Type.FirstOrDefault(p => !p.CoreProperty.IsSection && p.CoreProperty.Name == name); }
    }

    public class ProfileTypeProperty
    {
        internal ProfileTypeProperty(CoreProperty coreProperty) { CoreProperty = coreProperty; }

        public CoreProperty CoreProperty { get; }
        public bool IsVisibleOnEditor { get; set; }
        public bool IsVisibleOnViewer { get; set; }
        public bool IsReplicable { get; set; }

        public void Commit() { }
    }

    public class ProfileSubtypePropertyManager
    {
        readonly Dictionary<string, int> pendingOrder = new Dictionary<string, int>();

        public ProfileSubtypeProperty Create(ProfileTypeProperty typeProperty) { return new ProfileSubtypeProperty(typeProperty); }

        public void Add(ProfileSubtypeProperty property) { ProfileStore.Subtype.Add(property); }

        public ProfileSubtypeProperty GetSectionByName(string name) { return ProfileStore.Subtype.FirstOrDefault(p => p.IsSection && p.Name == name); }

        public ProfileSubtypeProperty GetPropertyByName(string name) { return ProfileStore.Subtype.FirstOrDefault(p => !p.IsSection && p.Name == name); }

        public void SetDisplayOrderByPropertyName(string name, int displayOrder) { pendingOrder[name] = displayOrder; }

        /// <summary>Moves each property given an order to that place; those after it move down one.</summary>
        public void CommitDisplayOrder()
        {
            foreach (var order in pendingOrder)
            {
                var property = GetPropertyByName(order.Key);
                ProfileStore.Subtype.Remove(property);
                ProfileStore.Subtype.Insert(Math.Max(0, Math.Min(order.Value - 1, ProfileStore.Subtype.Count)), property);
            }
            pendingOrder.Clear();
        }
    }

    public class ProfileSubtypeProperty
    {
        internal ProfileSubtypeProperty(ProfileTypeProperty typeProperty) { ProfileTypeProperty = typeProperty; }

        public ProfileTypeProperty ProfileTypeProperty { get; }
        public CoreProperty CoreProperty => ProfileTypeProperty.CoreProperty;
        public string Name => CoreProperty.Name;
        public bool IsSection => CoreProperty.IsSection;
        public int DisplayOrder => ProfileStore.Subtype.IndexOf(this) + 1;
        public PrivacyPolicy PrivacyPolicy { get; set; }
        public Privacy DefaultPrivacy { get; set; }
        public bool IsUserEditable { get; set; }

        public void Commit() { }
    }
}
