/*
 * Holds the fixed names, ids and keys shared across the solution, grouped into nested static
 * classes by area: features, site columns, content types, taxonomy, search, user profiles, lists,
 * pages and paths. There is no logic beyond static field initialization, which runs when each
 * nested class is first used. Several groups are kept parallel by hand: for example, the site
 * column internal name Abstract, the crawled property ows_Abstract and the managed property
 * Abstract all describe one field. Each Guid is parsed from its string at type initialization, so
 * a malformed literal would throw a TypeInitializationException on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELLATOR.Common
{
    public static class Constants
    {
        /// <summary>
        /// These are readonly fields rather than const because Guid cannot be a compile-time
        /// constant, so each value is created once when Features is first touched.
        /// </summary>
        public static class Features
        {
            public static readonly Guid Mods = new Guid("85f12f8c-327b-4bb1-9297-7768e4fe1861");
            public static readonly Guid Search = new Guid("d1e2d18b-0f50-40c9-bdd5-6fe9be0dc29a");
            public static readonly Guid WebParts = new Guid("22bc19dc-4b6d-459a-9b6d-926fd07b61f1");
            public static readonly Guid Profiles = new Guid("4e737572-fc99-4519-b0ce-d1cb030623f6");
            public static readonly Guid Structure = new Guid("bedfbb04-eefd-47ef-a22c-e89627a175f6");
            public static readonly Guid TaxonomyFixer = new Guid("93c7f8d3-f7bd-4a48-b492-fdded3c74b00");
        }

        /// <summary>
        /// Each nested class pairs a DisplayName with an InternalName and a Guid Id. The two names
        /// differ only by the spaces removed from the display form, as in Main Content and
        /// MainContent, or Taxonomy Field and TaxonomyField.
        /// </summary>
        public static class SiteColumns
        {
            public const string Title = "Title";
            public const string GroupName = "PELLATOR Site Columns";

            public class Category
            {
                public const string DisplayName = "Category";
                public const string InternalName = "Category";
                public readonly static Guid Id = new Guid("2D725093-726A-4A8B-A426-B2BB24EABDA2");
            }

            public class Abstract
            {
                public const string DisplayName = "Abstract";
                public const string InternalName = "Abstract";
                public readonly static Guid Id = new Guid("0AABD74C-6BC6-44A5-9041-B571EE482D6C");
            }

            public class MainContent
            {
                public const string DisplayName = "Main Content";
                public const string InternalName = "MainContent";
                public readonly static Guid Id = new Guid("187051FA-78F5-44C1-9FB5-889FC3461A03");
            }

            public class ExternalLink
            {
                public const string DisplayName = "External Link";
                public const string InternalName = "ExternalLink";
                public readonly static Guid Id = new Guid("1B91245F-3969-43F3-9767-B2FB818D1A7C");
            }

            public class CategoryLookup
            {
                public const string DisplayName = "Category Lookup";
                public const string InternalName = "CategoryLookup";
                public readonly static Guid Id = new Guid("608DC2CD-EEAF-45F2-898D-F2622DB406B8");
            }

            public class RollupDate
            {
                public const string DisplayName = "Rollup Date";
                public const string InternalName = "RollupDate";
                public readonly static Guid Id = new Guid("620D38F1-F59F-41FA-A959-B865098B4D44");
            }

            public class ThumbnailImage
            {
                public const string DisplayName = "Thumbnail Image";
                public const string InternalName = "ThumbnailImage";
                public readonly static Guid Id = new Guid("3A170759-8D1D-4119-B80F-D2B30E44F459");
            }

            public class TaxField
            {
                public const string DisplayName = "Taxonomy Field";
                public const string InternalName = "TaxonomyField";
                public readonly static Guid Id = new Guid("4AF22FB8-46BB-4FC0-8757-12EB82F63F88");
                /// <summary>
                /// A second Guid beside Id, so this column carries two distinct ids while sharing a
                /// single name pair.
                /// </summary>
                public readonly static Guid NoteId = new Guid("EB33F5F9-D8D4-49D8-BF95-B4E4306DBF26");
            }
        }

        public static class ContentTypes
        {
            public const string GroupName = "PELLATOR Content Types";

            /// <summary>
            /// Name and Id here are plain static fields, not const or readonly. Any code can
            /// reassign them, and every later reader sees the new value.
            /// </summary>
            public class RollupArticle
            {
                public static string Name = "Rollup Article";
                public static Guid Id = new Guid("B7851C16-669A-4296-880F-04D10E833F11");
            }

            public class RollupCategory
            {
                public static string Name = "Rollup Category";
                public static Guid Id = new Guid("D1E14D14-8083-4F50-81E6-08B4091234C7");
            }
        }

        public static class Taxonomy
        {
            public const string GroupName = "PELLATOR Group";
            public const string TermSetName = "PELLATOR Term Set";
            public readonly static Guid GroupId = new Guid("B7005724-F96B-45B6-93FA-BA18714DF59B");
            public readonly static Guid TermSetId = new Guid("7FBFA134-CB8D-472F-80E6-F7FFF5F518BE");

            public class ParentTerm
            {
                public const string Name = "Parent Term";
                public readonly static Guid Id = new Guid("5FE02E68-F170-4812-ADB8-F73FC737AB74");
                /// <summary>
                /// The collection initializer calls Add for each entry. A repeated Guid key would
                /// throw ArgumentException while ParentTerm initializes, making the whole class
                /// unusable. Keys are term ids and values are term names.
                /// </summary>
                public static Dictionary<Guid, string> ChildTerms = new Dictionary<Guid, string>
                {
                    { new Guid("21B121DD-0FEA-46A0-88FF-612632E715FA"), "Child Term" },
                    { new Guid("C591DFFB-A9E7-4DF7-90D3-BA46D4F95743"), "Another Child Term" }
                };
            }

            public class AnotherTerm
            {
                public const string Name = "Another Term";
                public readonly static Guid Id = new Guid("3F143828-FB31-4649-BF80-59B244B0DC54");
            }
        }
        
        public static class Search
        {
            /// <summary>
            /// This nested class is named System, so inside it System.Guid would resolve to this
            /// class. The fields below therefore write global::System.Guid to reach the framework
            /// type.
            /// </summary>
            public class System
            {
                public const string SearchCenterWebURLKey = "SRCH_ENH_FTR_URL";
                public const string SearchCenterSettingsKey = "SRCH_SB_SET_WEB";
                public const string SearchCenterSiteURLKey = "SRCH_ENH_FTR_URL_SITE";
                /// <summary>
                /// Crawled property names here use the ows_ prefix followed by the field's internal
                /// name, the same pattern as the CrawledProperties group.
                /// </summary>
                public const string CrawledPropertyContentTypeId = "ows_ContentTypeId";
                public const string SourceLocalSharePointSites = "Local SharePoint sites";
                public const string LocalSharePointSearchProvider = "Local SharePoint Provider";

                public readonly static global::System.Guid BasicCategory = new global::System.Guid("0B63E343-9CCC-11D0-BCDB-00805FCCCE04");
                public readonly static global::System.Guid SharePointCategory = new global::System.Guid("00130329-0000-0130-c000-000000131346");
            }

            public class SearchCenter
            {
                public const string Title = "PELLATOR Search";
                /// <summary>
                /// Server-relative path: it starts with a slash and has no host, so it must be
                /// joined to a web application root to form a full address.
                /// </summary>
                public const string Url = "/sites/search";
            }

            public class Source
            {
                public const string Name = "PELLATOR Result Source";
                public const string ContentSource = "PELLATOR Content Source";
                /// <summary>
                /// {{ and }} are format escapes, so string.Format emits literal {searchTerms} for
                /// the search engine to replace with the user's query. Example:
                /// string.Format(QueryTemplateFormat, "PELLATORContentTypeId", "0x0101") gives
                /// "{searchTerms} PELLATORContentTypeId:0x0101*", a prefix match that also catches
                /// content types derived from that id.
                /// </summary>
                public const string QueryTemplateFormat = "{{searchTerms}} {0}:{1}*";
            }

            public class ManagedProperties
            {
                // Crawl managed property aliases only!
                public const string Abstract = "Abstract";
                /// <summary>
                /// Only Abstract and CategoryLookup have a matching entry in CrawledProperties.
                /// PELLATORContentTypeId has none there; the content type crawled name is
                /// System.CrawledPropertyContentTypeId.
                /// </summary>
                public const string CategoryLookup = "CategoryLookup";
                public const string PELLATORContentTypeId = "PELLATORContentTypeId";
            }

            public class CrawledProperties
            {
                // Crawled properties only!
                public const string Abstract = "ows_Abstract";
                /// <summary>
                /// Built as ows_ plus SiteColumns.CategoryLookup.InternalName. If that internal
                /// name changes, this string and the managed property alias must change with it.
                /// </summary>
                public const string CategoryLookup = "ows_CategoryLookup";                
            }

            public class Admin
            {
                public const string Password = "<PASSWORD>";
                public const string Username = "Administrator";
                public const string Email = "crawl.admin@mail.example";
            }
        }

        public static class UserProfiles
        {
            public class Section
            {
                public const string InternalName = "PELLATORSection";
                public const string DisplayName = "PELLATOR Section";
            }

            /// <summary>
            /// Each profile property pairs a Length with a Type label. MyBio allows up to 3600
            /// characters of HTML.
            /// </summary>
            public class MyBio
            {
                public const int Length = 3600;
                public const string InternalName = "MyBio";
                public const string DisplayName = "My Bio";
                public const string Type = "HTML";
            }

            public class ILikeTrees
            {
                /// <summary>
                /// Length is 0 here, where the type is boolean and takes no length.
                /// </summary>
                public const int Length = 0;
                public const string InternalName = "ILikeTrees";
                public const string DisplayName = "I Like Trees";
                public const string Type = "boolean";
            }

            public class EmployeeId
            {
                /// <summary>
                /// A 255-character limit for a single-value string.
                /// </summary>
                public const int Length = 255;
                public const string InternalName = "EmployeeID";
                public const string DisplayName = "Employee ID";
                public const string Type = "string (Single Value)";
            }

            /// <summary>
            /// Unlike its siblings, TermSet defines only the two names, with no Length or Type.
            /// </summary>
            public class TermSet
            {
                public const string InternalName = "TermSet";
                public const string DisplayName = "Term Set";

            }
        }

        public static class Apps
        {
            public readonly static Guid IssuerId = new Guid("2575D5C7-7945-4AAA-913F-FB181186492F");
        }

        public static class Lists
        {
            /// <summary>
            /// List names are plain strings. Lists.CategoryLookup is the same text as
            /// SiteColumns.CategoryLookup.DisplayName, but they are separate constants, so editing
            /// one leaves the other unchanged.
            /// </summary>
            public const string Taxonomy = "TaxonomyHiddenList";
            public const string CategoryLookup = "Category Lookup";
            public const string MasterPageGallery = "Master Page Gallery";
        }

        public static class MasterPages
        {
            public const string PELLATORPublishingMasterPageTitle = "PELLATOR Publishing Master Page";
            /// <summary>
            /// The title and the file name are kept separately: the title has spaces, while the
            /// file name has none and ends in .Master.
            /// </summary>
            public const string PELLATORPublishingMasterPageFileName = "PELLATORPublishingMasterPage.Master";
        }

        public static class Misc
        {
            public const string WebNamespce = "PELLATOR.Web";
            /// <summary>
            /// Verbatim strings, so the backslashes are literal path separators. Both paths are
            /// relative and sit under a folder with the same text as WebNamespce, so they must be
            /// combined with a base directory before use.
            /// </summary>
            public const string MasterPageRelativePath = @"TEMPLATE\LAYOUTS\PELLATOR.Web\MasterPages";
            public const string PageLayoutsRelativePath = @"TEMPLATE\LAYOUTS\PELLATOR.Web\PageLayouts";
        }

        public static class Mods
        {
            /// <summary>
            /// Name of each element found beneath SafeControlXPath, so a full match is
            /// configuration/SharePoint/SafeControls/SafeControl.
            /// </summary>
            public const string SafeControlElement = "SafeControl";
            /// <summary>
            /// The XPath is written without a leading slash, so it is evaluated relative to
            /// whichever node it is applied to, usually the document root of a web.config.
            /// </summary>
            public const string SafeControlXPath = "configuration/SharePoint/SafeControls";
        }

        public static class PageLayouts
        {
            public const string PELLATORWebPartPageLayoutTitle = "PELLATOR Web Part Page Layout";
            /// <summary>
            /// As with the master page, the title and the .aspx file name are separate values, and
            /// the file name drops the spaces.
            /// </summary>
            public const string PELLATORWebPartPageLayoutFileName = "PELLATORWebPartPageLayout.aspx";
        }

        public static class Pages
        {
            public const string RollupArticleTitle = "Rollup Articles";
            /// <summary>
            /// The page title is plural, Rollup Articles, while the content type name is singular,
            /// Rollup Article.
            /// </summary>
            public const string RollupArticleFileName = "RollupArticles.aspx";
        }

        public static class WebPartZones
        {
            public const string Top = "Top";
        }

        public static class Webs
        {
            /// <summary>
            /// Web names. Category has the same text as SiteColumns.Category.InternalName, yet the
            /// two are unrelated constants.
            /// </summary>
            public const string Rollup = "Rollup";
            public const string Category = "Category";
        }
    }
}
