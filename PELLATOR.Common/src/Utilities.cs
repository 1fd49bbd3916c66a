/*
 * Extension methods that set up and adjust SharePoint from code: site columns and content types,
 * publishing sites and pages, master page gallery files, user profile sections and properties,
 * web.config modifications, search sources and managed properties, and managed metadata terms and
 * fields. Many methods follow an ensure pattern: they look an object up by id or name, create it
 * only when it is absent, commit, and then read it back from its parent collection so the caller
 * gets the stored copy. The column creators share GetInternalName and
 * GetSchemaForFieldWithIdAndInteralName to stamp a chosen id and internal name into the field XML.
 * The page helpers share CheckOutPage and CheckInPublishApprove to put a file through checkout,
 * check-in, publishing and approval. The class holds no fields, so all state lives in the
 * SharePoint objects passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls.WebParts;
using System.Xml;

using Microsoft.Office.Server.Search.Administration;
using Microsoft.Office.Server.Search.Administration.Query;
using Microsoft.Office.Server.Search.Query.Rules;
using Microsoft.Office.Server.UserProfiles;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.Publishing;
using Microsoft.SharePoint.Publishing.Fields;
using Microsoft.SharePoint.Taxonomy;
using Microsoft.SharePoint.Utilities;
using Microsoft.SharePoint.WebPartPages;

namespace PELLATOR.Common
{
	/// <summary>
	/// Every member is an extension method, so callers write web.CreateSiteColumn(...) and similar
	/// calls on the SharePoint objects themselves.
	/// </summary>
	public static class Utilities
	{
		#region General Extensions

		/// <summary>
		/// Collects the ids of the direct child webs first and deletes them afterwards, because
		/// deleting while enumerating web.Webs would change the collection being walked.
		/// </summary>
		public static void DeleteAllSubWebs(this SPWeb web)
		{
			// Each web that the enumeration opens is disposed once its id is read.
			var webIds = web.Webs.Select(w => { using (w) return w.ID; }).ToList();

			// Each child is reopened by id and disposed once Delete returns.
			webIds.ForEach(w => { using (var subWeb = web.Webs[w]) subWeb.Delete(); });

			web.Update();
		}

		/// <summary>
		/// The web's Features collection holds activated features, so the feature is added only
		/// when it is not already active and repeated calls change nothing.
		/// </summary>
		public static void EnsureFeature(this SPWeb web, Guid featureId)
		{
			if (!web.Features.Any(f => f.DefinitionId.Equals(featureId))) web.Features.Add(featureId);
		}

		/// <summary>
		/// Builds an SPField that is never added, only to get its schema XML, then adds the column
		/// through AddFieldAsXml so the given id and internal name are kept. Returns the stored
		/// field found by id, or null if none has that id.
		/// </summary>
		public static SPField CreateSiteColumn(
			this SPWeb web,
			Guid id,
			string displayName,
			string internalName,
			string groupName,
			SPFieldType type,
			bool required = false
			)
		{
			// A derived name replaces the one SharePoint would otherwise build from the display
			// name.
			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			// type.ToString() gives the enum member's name, so SPFieldType.Note becomes the field
			// type "Note".
			var field = new SPField(web.Fields, type.ToString(), displayName)
			{
				Group = groupName,
				Required = required
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, id, internalName));
			web.Update();

			return TryGetField(web, id);
		}

		/// <summary>
		/// Creates a lookup column that shows the Title column (Constants.SiteColumns.Title) of the
		/// given list; LookupWebId comes from the list's parent web, so the list may live in
		/// another web.
		/// </summary>
		public static SPFieldLookup CreateLookupSiteColumn(
			this SPWeb web,
			Guid id,
			string displayName,
			string internalName,
			string groupName,
			SPList lookup,
			bool required,
			bool allowMultiValue
			)
		{
			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			var field = new SPFieldLookup(web.Fields, SPFieldType.Lookup.ToString(), displayName)
			{
				Indexed = false,
				Group = groupName,
				Required = required,
				LookupWebId = lookup.ParentWeb.ID,
				LookupList = lookup.ID.ToString(),
				AllowMultipleValues = allowMultiValue,
				UnlimitedLengthInDocumentLibrary = true,
				LookupField = Constants.SiteColumns.Title
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, id, internalName));
			web.Update();

			// This creator reads the field through the collection indexer rather than TryGetField.
			return web.Fields[id] as SPFieldLookup;
		}

		/// <summary>
		/// Same flow as CreateSiteColumn for a publishing HTML column with full HTML rich text; the
		/// as cast yields null if the stored field is not an HtmlField.
		/// </summary>
		public static HtmlField CreateHTMLSiteColumn(
			this SPWeb web,
			Guid id,
			string displayName,
			string internalName,
			string groupName,
			bool required = false
			)
		{
			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			var field = new HtmlField(web.Fields, "HTML", displayName)
			{
				RichText = true,
				Group = groupName,
				Required = required,
				RichTextMode = SPRichTextMode.FullHtml
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, id, internalName));
			web.Update();

			return TryGetField(web, id) as HtmlField;
		}

		/// <summary>
		/// Same flow for a publishing link column stored with the URL type name and plain,
		/// compatible rich text mode.
		/// </summary>
		public static LinkField CreateLinkSiteColumn(
			this SPWeb web,
			Guid id,
			string displayName,
			string internalName,
			string groupName,
			bool required = false
			)
		{
			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			var field = new LinkField(web.Fields, SPFieldType.URL.ToString(), displayName)
			{
				RichText = false,
				Group = groupName,
				Required = required,
				RichTextMode = SPRichTextMode.Compatible
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, id, internalName));
			web.Update();

			return TryGetField(web, id) as LinkField;
		}

		/// <summary>
		/// Same flow for a publishing image column with full HTML rich text.
		/// </summary>
		public static ImageField CreateImageSiteColumn(
			this SPWeb web,
			Guid id,
			string displayName,
			string internalName,
			string groupName,
			bool required = false
			)
		{
			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			var field = new ImageField(web.Fields, "Image", displayName)
			{
				RichText = true,
				Group = groupName,
				Required = required,
				RichTextMode = SPRichTextMode.FullHtml
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, id, internalName));
			web.Update();

			return TryGetField(web, id) as ImageField;
		}

		public static SPField TryGetField(this SPWeb web, Guid id)
		{
			// SingleOrDefault gives null when nothing matches and would throw if two fields shared
			// the id.
			return web.Fields.OfType<SPField>().SingleOrDefault(f => f.Id.Equals(id));
		}

		#endregion

		#region Page Extensions

		/// <summary>
		/// The URL segment is the name with spaces and leading slashes removed, then URL-encoded.
		/// The publishing web feature is activated on the new web. The caller owns the returned
		/// SPWeb and must dispose it.
		/// </summary>
		public static SPWeb CreatePublishingSubSite(this SPWeb parent, string name)
		{
			// The two false arguments keep the parent's permissions and do not convert an existing
			// folder at that URL.
			var web = parent.Webs.Add(GetUrlFromWebName(name), name, "This is the sub web for " + name, 1033, "STS#1", false, false);

			EnsureFeature(web, FeatureIds.OfficePublishingWeb);

			return web;
		}

		/// <summary>
		/// Prepares the publishing Pages library to hold only the given content types: it resets
		/// the welcome page and layout rules, deletes every page, adds types not yet present, hides
		/// the built-in page types, moves the given types to the top of the New menu, and hides the
		/// built-in publishing columns. Returns null and changes nothing when the publishing web
		/// feature is not active.
		/// </summary>
		public static SPList NeuterPagesLibrary(this SPWeb web, params SPContentType[] contentTypes)
		{
			if (!IsFeatureActivated(web, FeatureIds.OfficePublishingWeb)) return null;

			PublishingWeb publishingWeb = PublishingWeb.GetPublishingWeb(web);

			// default.aspx is looked up in the web's root folder; the welcome page moves there
			// before the pages are deleted below.
			publishingWeb.DefaultPage = web.GetFile("default.aspx");
			publishingWeb.AllowAllPageLayouts(true);
			publishingWeb.Update();

			var list = GetPagesList(web);
			// Walks backwards so that deleting by id does not shift the indexes still to be
			// visited.
			for (int i = list.Items.Count - 1; i >= 0; i--) list.Items.DeleteItemById(list.Items[i].ID);

			list.ContentTypesEnabled = true;
			list.EnableFolderCreation = true;

			var existingCTs = list.ContentTypes.Cast<SPContentType>().ToList();

			contentTypes.ToList().ForEach(ct =>
			{
				// A type counts as present when the list has it or a type whose direct parent is
				// it, which is how a site content type appears once copied into a list.
				var existingCT = existingCTs.FirstOrDefault(x => x.Id.Equals(ct.Id) || x.Id.Parent.Equals(ct.Id));

				if (existingCT == null) list.ContentTypes.Add(ct);
			});

			// Each call removes the first list type derived from the id, or hides it if removal
			// fails.
			list.SoftDeleteContentType(ContentTypeId.Page);
			list.SoftDeleteContentType(ContentTypeId.ArticlePage);
			list.SoftDeleteContentType(ContentTypeId.WelcomePage);

			list.Update();

			// The list is read again after Update so the root folder reflects the added and
			// removed types.
			list = GetPagesList(web);
			var contentTypeOrder = new List<SPContentType>();
			// Given types go to the front through Insert(0), which reverses their relative order:
			// an order of A, X, B with A and B given becomes B, A, X.
			foreach (var t in list.RootFolder.ContentTypeOrder)
			{
				if (contentTypes.Select(ct => ct.Name).Contains(t.Name))
					contentTypeOrder.Insert(0, t);
				else
					contentTypeOrder.Add(t);
			}
			if (contentTypeOrder.Count > 0)
			{
				list.RootFolder.UniqueContentTypeOrder = contentTypeOrder;
				list.RootFolder.Update();
			}

			// Hiding keeps the columns and their data; each of these ids is expected to be a
			// column on the list.
			list.SoftDeleteField(FieldId.ByLine);
			list.SoftDeleteField(FieldId.ArticleDate);
			list.SoftDeleteField(FieldId.SummaryLinks);
			list.SoftDeleteField(FieldId.SummaryLinks2);
			list.SoftDeleteField(FieldId.PublishingPageImage);
			list.SoftDeleteField(FieldId.PublishingImageCaption);
			list.SoftDeleteField(FieldId.PublishingPageContent);

			list.Update();

			return list;
		}

		public static SPList GetPagesList(this SPWeb web)
		{
			// Returns null rather than a list when the publishing web feature is not active.
			if (!IsFeatureActivated(web, FeatureIds.OfficePublishingWeb)) return null;

			PublishingWeb publishingWeb = PublishingWeb.GetPublishingWeb(web);

			return publishingWeb.PagesList;
		}

		public static bool IsFeatureActivated(this SPWeb web, Guid featureId)
		{
			// True only when the feature is activated on the web and its definition is online in
			// the farm.
			return web.Features.Cast<SPFeature>().Any(f => (f.DefinitionId == featureId) && (f.Definition.Status == SPObjectStatus.Online));
		}

		public static SPList CreateList(this SPWeb web, string name, string description, SPListTemplateType template)
		{
			// The name serves as the list title, and the new list is read back by that title
			// through the indexer.
			web.Lists.Add(name, description, template);
			web.Update();

			return web.Lists[name];
		}

		public static SPList CreateGenericList(this SPWeb web, string name)
		{
			return CreateList(web, name, String.Format("The is the list for storing {0} items.", name), SPListTemplateType.GenericList);
		}

		/// <summary>
		/// Uploads a file from the versioned setup folder into the master page gallery, overwriting
		/// any file of the same name, then sets its content type, optional title and associated
		/// content type and checks it in, publishes and approves it. Returns a fresh SPFile read by
		/// unique id.
		/// </summary>
		public static SPFile AddPageToMasterPageGallery(this SPWeb web, string relativePath, string fileName, string title, SPContentTypeId contentTypeId, SPContentType associatedContentType)
		{
			SPFile file = null;
			var gallery = web.Lists[Constants.Lists.MasterPageGallery].RootFolder;

			// The source path is the setup folder for relativePath at level 15, combined with
			// fileName.
			using (var reader = new StreamReader(Path.Combine(SPUtility.GetVersionedGenericSetupPath(relativePath, 15), fileName)))
			{
				file = gallery.TryGetFile(fileName);

				// An existing gallery file is checked out before it is overwritten; a new file
				// needs no checkout.
				if (file != null)
				{
					web.CheckOutPage(file.UniqueId);
				}

				file = gallery.Files.Add(fileName, reader.BaseStream, true);
			}

			var item = file.Item;

			item[SPBuiltInFieldId.ContentTypeId] = contentTypeId;

			if (!String.IsNullOrEmpty(title)) item[SPBuiltInFieldId.Title] = title;
			// The value takes the form ;#Name;#Id;#, so a type named Article gives ;#Article;#
			// followed by its id and ;#.
			if (associatedContentType != null) item[FieldId.AssociatedContentType] = String.Format(";#{0};#{1};#", associatedContentType.Name, associatedContentType.Id);

			item.Update();

			file.CheckInPublishApprove();

			// Read again by id so the caller sees the file after check-in and approval.
			return web.GetFile(file.UniqueId);
		}

		/// <summary>
		/// Pushes each file under the setup folder, and under its subfolders, into the gallery root
		/// by file name alone, so folder structure is flattened. Each file must already exist in
		/// the gallery, or UpdateMasterPageGalleryFile throws.
		/// </summary>
		public static void UpdatePageHTML(this SPWeb web, string path)
		{
			path = SPUtility.GetVersionedGenericSetupPath(path, 15);
			var gallery = web.Lists[Constants.Lists.MasterPageGallery].RootFolder;

			foreach (var file in Directory.GetFiles(path).ToList())
			{
				UpdateMasterPageGalleryFile(web, gallery, file);
			}

			foreach (var directory in Directory.GetDirectories(path))
			{
				// Each subdirectory goes through this same method with its full path.
				UpdatePageHTML(web, directory);
			}
		}

		/// <summary>
		/// Only replaces an existing gallery file, never adds one: it throws NullReferenceException
		/// naming the file and web when the name is not found, otherwise it overwrites the file and
		/// publishes and approves it.
		/// </summary>
		public static SPFile UpdateMasterPageGalleryFile(this SPWeb web, SPFolder gallery, string path)
		{
			SPFile file = null;
			// The file name is the part after the last separator, a backslash or a slash.
			var fileName = path.Split('\\', '/').Last();

			using (var reader = new StreamReader(path))
			{
				file = gallery.TryGetFile(fileName);

				if (file == null)
					throw new NullReferenceException(String.Format("{0} was not found in the {1} master page gallery.",
						fileName, web.Url));
				// The existing file is checked out so that the overwrite on the next line is
				// allowed.
				web.CheckOutPage(file.UniqueId);
				file = gallery.Files.Add(fileName, reader.BaseStream, true);

				file.CheckInPublishApprove();
			}

			return web.GetFile(file.UniqueId);
		}

		public static void CheckOutPage(this SPWeb web, Guid fileId)
		{
			var file = web.GetFile(fileId);

			// Checks out only when the file is not checked out; a file already checked out is left
			// as it is.
			if (file.CheckOutType == SPFile.SPCheckOutType.None) file.CheckOut();
		}

		/// <summary>
		/// Applies the master page to every web in the site collection, not just to web, sets each
		/// web's alternate CSS from web, and marks all three settings as inherited with the string
		/// "True".
		/// </summary>
		public static void SetMasterPage(this SPWeb web, SPFile masterPage, string css)
		{
			web.AlternateCssUrl = css;

			foreach (SPWeb spWeb in web.Site.AllWebs)
			{
				// Each web from AllWebs is opened by the enumeration and disposed here.
				using (spWeb)
				{
					spWeb.MasterUrl = masterPage.ServerRelativeUrl;
					spWeb.CustomMasterUrl = masterPage.ServerRelativeUrl;
					spWeb.AllProperties["__InheritsMasterUrl"] = true.ToString();
					spWeb.AllProperties["__InheritsCustomMasterUrl"] = true.ToString();

					spWeb.AlternateCssUrl = web.AlternateCssUrl;
					spWeb.AllProperties["__InheritsAlternateCssUrl"] = true.ToString();

					spWeb.Update();
				}
			}
		}

		/// <summary>
		/// Creates a publishing page on the given layout, sets its title, publishes and approves
		/// it, and makes it the welcome page when setHome is true.
		/// </summary>
		public static PublishingPage CreatePage(this SPWeb web, SPListItem pageLayoutListItem, string pageFileName, string pageTitle, bool setHome)
		{
			var gallery = web.Site.RootWeb.Lists[Constants.Lists.MasterPageGallery];


			// The whole name is lower-cased before "/pages/" is removed, so "/Pages/About.aspx"
			// becomes "about.aspx".
			pageFileName = pageFileName.ToLowerInvariant().Replace("/Pages/".ToLowerInvariant(), string.Empty);

			var publishingWeb = PublishingWeb.GetPublishingWeb(web);
			var newPage = publishingWeb.GetPublishingPages().Add(pageFileName, new PageLayout(pageLayoutListItem));

			newPage.ListItem[SPBuiltInFieldId.Title] = pageTitle;
			newPage.ListItem.Update();

			newPage.ListItem.File.CheckInPublishApprove();

			if (setHome) publishingWeb.DefaultPage = newPage.ListItem.File;

			// Update runs whether or not the welcome page changed.
			publishingWeb.Update();
			return newPage;
		}

		/// <summary>
		/// Replaces every web part in zoneName with newParts in array order, then publishes and
		/// approves the page.
		/// </summary>
		public static void AddWebPartsToPageAndPublish(this SPWeb web, PublishingPage page, string zoneName, params System.Web.UI.WebControls.WebParts.WebPart[] newParts)
		{
			CheckOutPage(web, page.ListItem.File.UniqueId);

			using (var mgr = web.GetLimitedWebPartManager(page.Url, PersonalizationScope.Shared))
			{
				// The zone match is an exact, case-sensitive comparison of ZoneID.
				var wps = mgr.WebParts.Cast<Microsoft.SharePoint.WebPartPages.WebPart>().Where(wp => wp.ZoneID.Equals(zoneName)).ToList();

				// Deletes from the end so the remaining list indexes stay valid.
				for (int i = wps.Count - 1; i >= 0; i--) mgr.DeleteWebPart(wps[i]);

				// Parts get zone indexes 0, 10, 20 and so on, so the fourth part sits at 30.
				for (var i = 0; i < newParts.Length; i++) mgr.AddWebPart(newParts[i], zoneName, i * 10);

				// The manager's own web is closed and disposed before the manager itself is
				// disposed.
				mgr.Web.Close();
				mgr.Web.Dispose();
			}

			page.ListItem.File.CheckInPublishApprove();
		}

		#endregion

		#region Content Types

		/// <summary>
		/// baseId must be among the web's available content types. With a non-empty contentTypeId
		/// the new id is fixed; with Guid.Empty SharePoint picks the child id. Every column id must
		/// exist on the web. Returns the type read back from web.ContentTypes.
		/// </summary>
		public static SPContentType CreateContentType(
			this SPWeb web,
			Guid contentTypeId,
			string displayName,
			string groupName,
			SPContentTypeId baseId,
			params Guid[] columnIds
			)
		{
			SPContentType ctNew = null;
			var ctParent = web.TryGetAvailableContentType(baseId);

			if (!contentTypeId.Equals(Guid.Empty))
			{
				// The child id is the parent id, "00" and the guid's 32 hex digits, so parent 0x01
				// gives 0x0100 followed by those digits.
				var id = new SPContentTypeId(ctParent.Id + "00" + contentTypeId.ToString().Replace("-", string.Empty));
				ctNew = new SPContentType(id, web.ContentTypes, displayName)
				{
					Group = groupName,
					Name = displayName
				};
			}
			else
			{
				ctNew = new SPContentType(ctParent, web.ContentTypes, displayName) {Group = groupName};
			}

			foreach (var columnId in columnIds) ctNew.FieldLinks.Add(new SPFieldLink(web.Fields[columnId]));

			web.ContentTypes.Add(ctNew);

			// Update(true) also pushes the new field links to any types that derive from this one.
			ctNew.Update(true);
			web.Update();

			return web.TryGetStandardContentType(ctNew.Id);
		}

		public static SPContentType TryGetAvailableContentType(this SPWeb web, SPContentTypeId id)
		{
			// AvailableContentTypes also includes types defined on parent webs, which lets a base
			// type come from higher up.
			return web.AvailableContentTypes.Cast<SPContentType>().FirstOrDefault(ct => ct.Id.Equals(id));
		}

		public static SPContentType TryGetStandardContentType(this SPWeb web, SPContentTypeId id)
		{
			// Looks only at types defined on this web itself.
			return web.ContentTypes.Cast<SPContentType>().FirstOrDefault(ct => ct.Id.Equals(id));
		}

		#endregion

		#region User Profile Extensions

		public static void EnsureFeature(this SPSite site, Guid featureId)
		{
			// Same rule as the web version: the feature is added only when it is not already
			// activated on the site collection.
			if (!site.Features.Any(f => f.DefinitionId.Equals(featureId))) site.Features.Add(featureId);
		}

		/// <summary>
		/// Creates or updates the user profile section of that name and returns its display order
		/// in the default user subtype. Spaces are stripped from internalName, so "Work Info" and
		/// "WorkInfo" name the same section.
		/// </summary>
		public static int EnsureProfileSection(this SPSite site, string internalName, string displayName)
		{
			internalName = internalName.Replace(" ", string.Empty);
			var context = SPServiceContext.GetContext(site);
			var config = new UserProfileConfigManager(context);
			var coreSectionManager = config.ProfilePropertyManager.GetCoreProperties();
			var profileTypeProps = config.ProfilePropertyManager.GetProfileTypeProperties(ProfileType.User);
			var profileManager = new UserProfileManager(context);
			var profileSubtypeProps = profileManager.DefaultProfileSubtypeProperties;

			var coreProperty = coreSectionManager.GetSectionByName(internalName);
			if (coreProperty == null)
			{
				// Create(true) makes a section rather than a property.
				coreProperty = coreSectionManager.Create(true);
				coreProperty.Name = internalName;
				coreProperty.DisplayName = displayName;
				coreProperty.Description = String.Format("The is the {0} user profile section.", displayName);

				coreSectionManager.Add(coreProperty);

				// A new section is added at three levels in order, core, profile type and default
				// subtype, because each level is created from the one before it.
				ProfileTypeProperty pTypeProp = profileTypeProps.Create(coreProperty);
				profileTypeProps.Add(pTypeProp);

				ProfileSubtypeProperty subsectionTypeProp = profileSubtypeProps.Create(pTypeProp);
				profileSubtypeProps.Add(subsectionTypeProp);
			}
			else
			{
				// For an existing section only the display name and description are refreshed.
				coreProperty.DisplayName = displayName;
				coreProperty.Description = String.Format("The is the {0} user profile section.", displayName);

				coreProperty.Commit();
			}

			return profileSubtypeProps.GetSectionByName(internalName).DisplayOrder;
		}

		/// <summary>
		/// Creates or updates a user profile property at the core, profile type and default subtype
		/// levels and places it at display position propertyInternalId. Type, length and term set
		/// are applied only to a new property; name, description, search, visibility, privacy and
		/// editing settings are applied every call.
		/// </summary>
		public static CoreProperty EnsureUserProfileProperty(this SPSite site, string internalName, string displayName, int propertyInternalId, int length = 0, string type = null, TermSet termSet = null)
		{
			var newProperty = false;

			internalName = internalName.Replace(" ", string.Empty);
			var context = SPServiceContext.GetContext(site);
			var config = new UserProfileConfigManager(context);
			var coreSectionManager = config.ProfilePropertyManager.GetCoreProperties();
			var configManager = config.ProfilePropertyManager;
			var manager = new UserProfileManager(context);

			var profileTypeProps = configManager.GetProfileTypeProperties(ProfileType.User);
			var profileSubtypeProps = manager.DefaultProfileSubtypeProperties;

			var coreProperty = coreSectionManager.GetPropertyByName(internalName);
			if (coreProperty == null)
			{
				newProperty = true;
				coreProperty = coreSectionManager.Create(false);
				coreProperty.Name = internalName;

				// A term set makes the property a single-value string of length 3600 bound to that
				// set; otherwise type comes from the argument, and length is set only when
				// positive, so 0 leaves it unset.
				if (!(termSet is null))
				{
					coreProperty.Length = 3600;
					coreProperty.Type = "string (Single Value)";
					coreProperty.TermSet = termSet;
				}
				else
				{
					coreProperty.Type = type;

					if (length > 0) coreProperty.Length = length;
				}

				coreProperty.IsMultivalued = false;
				coreProperty.Separator = MultiValueSeparator.Unknown;
			}
			coreProperty.IsAlias = false;
			coreProperty.IsSearchable = true;
			coreProperty.DisplayName = displayName;
			coreProperty.Description = String.Format("The is the {0} user profile property.", displayName);

			// New objects are added to their collections, while existing ones are committed in
			// place; the same split repeats for each level below.
			if (newProperty) coreSectionManager.Add(coreProperty);
			else coreProperty.Commit();

			var profileTypeProperty = newProperty ? profileTypeProps.Create(coreProperty) : profileTypeProps.GetPropertyByName(internalName);
			profileTypeProperty.IsVisibleOnEditor = true;
			profileTypeProperty.IsVisibleOnViewer = true;
			profileTypeProperty.IsReplicable = true;

			if (newProperty) profileTypeProps.Add(profileTypeProperty);
			else profileTypeProperty.Commit();

			var subtypeProperty = newProperty ? profileSubtypeProps.Create(profileTypeProperty) : profileSubtypeProps.GetPropertyByName(internalName);
			subtypeProperty.PrivacyPolicy = PrivacyPolicy.OptOut;
			subtypeProperty.DefaultPrivacy = Privacy.Public;
			subtypeProperty.IsUserEditable = true;

			if (newProperty) profileSubtypeProps.Add(subtypeProperty);
			else subtypeProperty.Commit();

			// The new position takes effect only once CommitDisplayOrder runs.
			profileSubtypeProps.SetDisplayOrderByPropertyName(internalName, propertyInternalId);
			profileSubtypeProps.CommitDisplayOrder();

			return coreProperty;
		}

		#endregion


		/// <summary>
		/// Adds a field link for each field not already linked, pushes the change to derived types,
		/// and returns the type read back by id from ParentWeb.ContentTypes.
		/// </summary>
		public static SPContentType AddColumns(this SPContentType ct, params SPField[] fields)
		{
			var existing = ct.GetFieldLinkIds();

			foreach (var field in fields)
			{
				if (!existing.Contains(field.Id)) ct.FieldLinks.Add(new SPFieldLink(field));
			}

			ct.Update(true);

			return ct.ParentWeb.TryGetStandardContentType(ct.Id);
		}

		public static Guid[] GetFieldLinkIds(this SPContentType ct)
		{
			return ct.FieldLinks.Cast<SPFieldLink>().Select(l => l.Id).ToArray();
		}

		/// <summary>
		/// Builds the same child id form as CreateContentType: parent id, "00", then the guid
		/// without hyphens.
		/// </summary>
		public static SPContentTypeId GetContentTypeId(this SPContentTypeId parentId, Guid id)
		{
			return new SPContentTypeId(parentId + "00" + id.ToString().Replace("-", string.Empty));
		}

		/// <summary>
		/// Parses the field's schema, puts ID first and Name right after it on the root element,
		/// and returns the XML for AddFieldAsXml.
		/// </summary>
		public static string GetSchemaForFieldWithIdAndInteralName(this SPField field, Guid id, string internalName)
		{
			var doc = new XmlDocument();
			// The attributes are created from doc, the same document that LoadXml fills below, so
			// they can be inserted into its root element.
			var xmlIdAttr = doc.CreateAttribute("ID");
			var xmlNameAttr = doc.CreateAttribute("Name");
			xmlIdAttr.Value = id.ToString();
			xmlNameAttr.Value = internalName;

			doc.LoadXml(field.SchemaXml);
			// If the schema already carries an ID or Name attribute, inserting one of the same
			// name replaces it.
			doc.FirstChild.Attributes.Prepend(xmlIdAttr);
			doc.FirstChild.Attributes.InsertAfter(xmlNameAttr, xmlIdAttr);

			return doc.OuterXml;
		}

		public static SPField TryGetField(this SPList list, Guid id)
		{
			return list.Fields.OfType<SPField>().SingleOrDefault(f => f.Id.Equals(id));
		}

		public static SPContentType TryGetContentType(this SPList list, SPContentTypeId contentTypeId)
		{
			// Returns the first list type whose id IsChildOf the given id, so a list copy is found
			// through the site type's id.
			return list.ContentTypes.Cast<SPContentType>().FirstOrDefault(x => x.Id.IsChildOf(contentTypeId));
		}

		/// <summary>
		/// Tries to remove the type outright; if that throws, it hides the type unless it is
		/// sealed. Errors from deleting or hiding are not passed on, and a type that is not found
		/// is ignored.
		/// </summary>
		public static void SoftDeleteContentType(this SPList list, SPContentTypeId contentTypeId)
		{
			var ct = list.TryGetContentType(contentTypeId);
			if (ct is null) return;

			try
			{
				list.ContentTypes.Delete(ct.Id);
			}
			catch
			{
				try
				{
					if (ct.Sealed) return;
					ct.Hidden = true;
					ct.Update(true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Hides the column and makes it optional so forms stop asking for it; the column and its
		/// data stay on the list.
		/// </summary>
		public static void SoftDeleteField(this SPList list, Guid id)
		{
			var field = list.Fields[id];
			field.Hidden = true;
			field.Required = false;
			field.Update();
		}

		/// <summary>
		/// Adds each given type without checking whether it is already present, removes or hides
		/// the built-in Item, Folder and Document types, and moves the given types to the front of
		/// the New menu with the same reversal as in NeuterPagesLibrary.
		/// </summary>
		public static void AssociateWithContentTypes(this SPList list, params SPContentType[] contentTypes)
		{
			list.ContentTypesEnabled = true;

			contentTypes.ToList().ForEach(ct => list.ContentTypes.Add(ct));

			list.SoftDeleteContentType(SPBuiltInContentTypeId.Item);
			list.SoftDeleteContentType(SPBuiltInContentTypeId.Folder);
			list.SoftDeleteContentType(SPBuiltInContentTypeId.Document);

			list.Update();

			// Reads the list again by title so its root folder reflects the content type changes.
			list = list.ParentWeb.Lists.TryGetList(list.Title);
			var contentTypeOrder = new List<SPContentType>();

			foreach (var t in list.RootFolder.ContentTypeOrder)
			{
				if (contentTypes.Select(ct => ct.Name).Contains(t.Name))
					contentTypeOrder.Insert(0, t);
				else
					contentTypeOrder.Add(t);
			}

			list.RootFolder.UniqueContentTypeOrder = contentTypeOrder;
			list.RootFolder.Update();
			list.Update();
		}

		public static void CheckInPublish(this SPFile file)
		{
			// Checks in only a checked-out file, and publishes only one that is not already at the
			// published level.
			if (file.CheckOutType != SPFile.SPCheckOutType.None) file.CheckIn("Auto System - Check In");

			if (file.Level != SPFileLevel.Published) file.Publish("Auto System - Published");

			file.Update();
		}

		public static void CheckInPublishApprove(this SPFile file)
		{
			file.CheckInPublish();

			// The file is read again after publishing so its moderation status is current;
			// approval happens only when the item has moderation information and is not yet
			// approved.
			file = file.Web.GetFile(file.UniqueId);
			var mod = file.Item.ModerationInformation;

			if (mod != null && mod.Status != SPModerationStatusType.Approved)
			{
				file.Approve("Auto System - Approved");

				file.Update();
			}
		}

		public static SPFile TryGetFile(this SPFolder folder, string fileName)
		{
			// Matches on file name alone, ignoring case, and returns the first match or null.
			return folder.Files.Cast<SPFile>()
				.Where(f => f.Name.Equals(fileName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
		}

		public static void AddField(this SPView view, SPField field)
		{
			// View fields are listed by internal name, so comparing with StaticName adds a field
			// at most once.
			if (!view.ViewFields.Cast<string>().Any(x => x.Equals(field.StaticName)))
			{
				view.ViewFields.Add(field);
				view.Update();
			}
		}

		public static void RemoveField(this SPView view, SPField field)
		{
			// Deletes only a field the view already shows, so a missing field leaves the view
			// untouched.
			if (view.ViewFields.Cast<string>().Any(x => x.Equals(field.StaticName)))
			{
				view.ViewFields.Delete(field);
				view.Update();
			}
		}

		#region Config Mods Extension

		public static void AddElementMod<T>(this SPWebApplication app, string elementName, string xPath, Dictionary<string, string> attributes)
		{
			StringBuilder xmlOut = new StringBuilder();
			StringBuilder matchOut = new StringBuilder(elementName);

			XmlWriter xw = XmlWriter.Create(xmlOut, new XmlWriterSettings { OmitXmlDeclaration = true });

			xw.WriteStartElement(elementName);
			foreach (string key in attributes.Keys)
			{
				xw.WriteAttributeString(key, attributes[key]);
				matchOut.AppendFormat("[@{0}='{1}']", key, attributes[key]);
			}
			xw.WriteEndElement();
			xw.Flush();

			app.AddMod<T>(xPath, matchOut.ToString(), xmlOut.ToString(), SPWebConfigModification.SPWebConfigModificationType.EnsureChildNode);
		}

		/// <summary>
		/// Owner is T's full type name, which RemoveMods&lt;T&gt; later uses to find these entries.
		/// The change is only queued; UpdateMods saves and applies it.
		/// </summary>
		public static void AddMod<T>(this SPWebApplication app, string xPath, string name, string value, SPWebConfigModification.SPWebConfigModificationType type)
		{
			app.WebConfigModifications.Add(new SPWebConfigModification
			{
				Name = name,
				Type = type,
				Sequence = 0,
				Path = xPath,
				Value = value,
				Owner = typeof(T).FullName
			});
		}

		public static void RemoveMods<T>(this SPWebApplication app)
		{
			var owner = typeof(T).FullName;

			// ToList copies the matching entries first, so removing them does not alter the
			// collection while it is being enumerated.
			app.WebConfigModifications.Where(mod => mod.Owner.Equals(owner)).ToList().ForEach(mod => app.WebConfigModifications.Remove(mod));
		}

		public static void UpdateMods(this SPWebApplication app)
		{
			// Saves the queued changes on the web application before the farm's web service writes
			// them into the web.config files.
			app.Update();

			app.Farm.Services.GetValue<SPWebService>().ApplyWebConfigModifications();
		}

		#endregion

		#region Search Extensions

		/// <summary>
		/// Returns the site collection whose server-relative URL matches url, ignoring case, so url
		/// takes a form such as "/search". When there is none, a Search Center site collection is
		/// created at that URL. The caller disposes the returned SPSite.
		/// </summary>
		public static SPSite EnsureSearchCenter(this SPWebApplication app, string url, string title, string login, string owner, string email)
		{
			// Only the matching site collection is handed back; the others that the enumeration
			// opens are disposed.
			var sites = app.Sites.ToList();
			var site = sites.FirstOrDefault(s => s.ServerRelativeUrl.Equals(url, StringComparison.InvariantCultureIgnoreCase));
			sites.Where(s => s != site).ToList().ForEach(s => s.Dispose());

			if (site == null)
			{
				site = app.Sites.Add(url, title, String.Format("This is the Search Center for {0}.", app.Name), 1033, "SRCHCEN#0", login, owner, email);
			}

			return site;
		}

		public static SearchServiceApplication GetSearchApplication(this SPSite site)
		{
			// Resolves the default search proxy in the site's service context to its service
			// application, returning null when there is no such proxy.
			var proxy = SPServiceContext.GetContext(site).GetDefaultProxy(typeof(SearchServiceApplicationProxy)) as SearchServiceApplicationProxy;

			return proxy != null
				? (SearchServiceApplication)SearchService.Service.SearchApplications.GetValue<SPServiceApplication>(proxy.GetSearchServiceApplicationInfo().SearchServiceApplicationId)
				: null;
		}

		/// <summary>
		/// Creates or updates the result source by name at search service application level, then
		/// makes it the default source at that level. A new source gets the local SharePoint search
		/// provider; an existing one keeps its provider and only takes the new query template.
		/// </summary>
		public static Source EnsureResultSource(this SearchServiceApplication app, string name, string queryTemplate)
		{
			var federationManager = new FederationManager(app);
			var owner = new SearchObjectOwner(SearchObjectLevel.Ssa);
			var result = federationManager.GetSourceByName(name, owner);

			if (result == null)
			{
				result = federationManager.CreateSource(owner);

				result.Name = name;
				result.CreateQueryTransform(new QueryTransformProperties(), queryTemplate);

				result.ProviderId = federationManager.ListProviders()[Constants.Search.System.LocalSharePointSearchProvider].Id;
			}
			else
			{
				result.QueryTransform.QueryTemplate = queryTemplate;
			}

			result.Activate();
			result.Commit();

			federationManager.UpdateDefaultSource(result.Id, owner);

			return result;
		}

		/// <summary>
		/// If a content source with this name exists, only a full crawl is started. Otherwise url
		/// is removed from the start addresses of the built-in local SharePoint sites source, and a
		/// new SharePoint content source for url is created and fully crawled.
		/// </summary>
		public static void EnsureContentSource(this SearchServiceApplication app, string url, string name)
		{
			var uri = new Uri(url);
			var content = new Content(app);

			if (content.ContentSources.Exists(name))
			{
				content.ContentSources[name].StartFullCrawl();
			}
			else
			{
				var resource = content.ContentSources[Constants.Search.System.SourceLocalSharePointSites];
				var startAddress = resource.StartAddresses.Cast<Uri>().FirstOrDefault(u => u.Equals(uri));

				if (startAddress != null)
				{
					// Taking the address out of the built-in source leaves the new content source
					// as the only one that starts from it.
					resource.StartAddresses.Remove(uri);
					resource.Update();
				}

				var contentSource = (SharePointContentSource)content.ContentSources.Create(typeof(SharePointContentSource), name);
				contentSource.StartAddresses.Add(new Uri(url));
				contentSource.Update();
				contentSource.StartFullCrawl();
			}
		}

		/// <summary>
		/// Rebuilds the managed property on each call: an existing one with that name is deleted
		/// along with its mappings, then a new queryable one of the given type is created and
		/// mapped to the crawled property in the SharePoint category.
		/// </summary>
		public static void EnsureSearchProperty(this Schema schema, string crawledName, string managedName, ManagedDataType type = ManagedDataType.Unsupported)
		{
			var category = schema.AllCategories[Constants.Search.System.SharePointCategory];
			CrawledProperty crawledProp = category.CreateOrGetCrawledProperty(crawledName, false, Constants.Search.System.SharePointCategory);

			category.Update();

			if (schema.AllManagedProperties.Contains(managedName))
			{
				var oldMp = schema.AllManagedProperties[managedName];
				oldMp.DeleteAllMappings();
				oldMp.Delete();
			}

			ManagedProperty managedProp = schema.AllManagedProperties.Create(managedName, type);
			managedProp.Queryable = true;

			MappingCollection mappings = new MappingCollection
			{
				new Mapping
				{
					// The mapping uses the PID of the newly created property, since any earlier
					// property was deleted above.
					ManagedPid = managedProp.PID,
					CrawledPropertyName = crawledName,
					CrawledPropset = Constants.Search.System.SharePointCategory
				}
			};

			managedProp.SetMappings(mappings);

			managedProp.Update();
		}

		public static void EnsureMapping(this Schema schema, string managedName, string crawledName, Guid propSet)
		{
			// Returns without changes when no managed property has that name.
			if (!schema.AllManagedProperties.Contains(managedName)) return;

			var managedProp = schema.AllManagedProperties[managedName];

			var currentMappings = managedProp.GetMappings();

			var newMapping = new Mapping()
			{
				ManagedPid = managedProp.PID,
				CrawledPropset = propSet,
				CrawledPropertyName = crawledName
			};

			// The mapping is added and saved only when the current list does not already contain
			// it.
			if (!currentMappings.Contains(newMapping))
			{
				currentMappings.Add(newMapping);
				managedProp.SetMappings(currentMappings);
				managedProp.Update();
			}
		}

		#endregion

		#region Taxonomy Extensions

		/// <summary>
		/// Finds the group by id in the default keyword term store and creates it with the given
		/// name only when it is missing, so the name has no effect on an existing group. CommitAll
		/// runs only after a creation.
		/// </summary>
		public static Group EnsureGroup(this TaxonomySession session, Guid id, string name)
		{
			var changes = false;
			var result = session.DefaultKeywordsTermStore.Groups.SingleOrDefault(g => g.Id.Equals(id));

			if (result == null)
			{
				result = session.DefaultKeywordsTermStore.CreateGroup(name, id);
				changes = true;
			}

			if (changes) session.DefaultKeywordsTermStore.CommitAll();

			return result;
		}

		/// <summary>
		/// Creates the term set when missing and adds each dictionary entry as a top-level term,
		/// with the key as term id and the value as label, unless a term with that id exists. terms
		/// may be null. CustomSortOrder is written only when empty, from the ids added in this call
		/// joined by colons, such as "id1:id2", so an existing custom order is kept.
		/// </summary>
		public static TermSet EnsureTermSet(this TaxonomySession session, Group group, Guid id, string name, Dictionary<Guid, string> terms)
		{
			var changes = false;
			var ordering = new List<string>();
			var result = group.TermSets.SingleOrDefault(t => t.Id.Equals(id));

			if (result == null)
			{
				result = group.CreateTermSet(name, id, 1033);
				changes = true;
			}

			if (terms != null)
			{
				foreach (Guid key in terms.Keys)
				{
					if (!result.Terms.Any(t => t.Id.Equals(key)))
					{
						result.CreateTerm(terms[key], 1033, key);
						ordering.Add(key.ToString());
						changes = true;
					}
				}
			}

			if (String.IsNullOrEmpty(result.CustomSortOrder)) result.CustomSortOrder = string.Join(":", ordering.ToArray());

			if (changes) session.DefaultKeywordsTermStore.CommitAll();

			return result;
		}

		/// <summary>
		/// Adds each dictionary entry as a child term of parent unless a child with that id exists,
		/// and writes the colon-joined ids added in this call as the sort order only when the
		/// parent has none.
		/// </summary>
		public static void CreateSubTerms(this TaxonomySession session, Term parent, Dictionary<Guid, string> terms)
		{
			var changes = false;
			var ordering = new List<string>();

			foreach (Guid key in terms.Keys)
			{
				if (!parent.Terms.Any(t => t.Id.Equals(key)))
				{
					parent.CreateTerm(terms[key], 1033, key);
					ordering.Add(key.ToString());
					changes = true;
				}
			}

			// New terms are committed before the sort order is written; both commits run only when
			// at least one term was added.
			if (changes) parent.TermStore.CommitAll();

			if (String.IsNullOrEmpty(parent.CustomSortOrder)) parent.CustomSortOrder = string.Join(":", ordering.ToArray());

			if (changes) session.DefaultKeywordsTermStore.CommitAll();
		}

		/// <summary>
		/// Returns an existing field with fieldId as it is, null if that field is not a
		/// TaxonomyField. Otherwise it creates the taxonomy column, a hidden companion note column,
		/// binds the column to the term set and its store, and points the column's lookup at
		/// lookupListId in this web.
		/// </summary>
		public static TaxonomyField CreateTaxonomySiteColumn(
			this SPWeb web,
			Guid fieldId,
			Guid noteFieldId,
			string displayName,
			string internalName,
			string groupName,
			TermSet termSet,
			Guid lookupListId,
			bool required = false,
			bool allowMultiValue = false
			)
		{
			var foundField = web.TryGetField(fieldId);
			if (foundField != null) return foundField as TaxonomyField;

			if (String.IsNullOrEmpty(internalName)) internalName = GetInternalName(displayName, groupName);

			var field = new SPField(web.Fields, allowMultiValue ? "TaxonomyFieldTypeMulti" : "TaxonomyFieldType", displayName)
			{
				Group = groupName,
				Required = required
			};

			web.Fields.AddFieldAsXml(GetSchemaForFieldWithIdAndInteralName(field, fieldId, internalName));
			web.Update();

			var taxonomyField = web.Fields[fieldId] as TaxonomyField;

			// The note column's names extend the main ones: display "Region" and internal
			// "Geo_Region" give "RegionNote" and "Geo_Region_note".
			var textField = web.CreateSiteColumn(noteFieldId, displayName + "Note", internalName + "_note", groupName, SPFieldType.Note, false) as SPFieldMultiLineText;
			textField.ShowInViewForms = false;
			textField.Hidden = true;
			textField.Update();

			taxonomyField.TextField = textField.Id;
			// An empty anchor binds the column to the whole term set rather than to one term
			// within it.
			taxonomyField.AnchorId = Guid.Empty;
			taxonomyField.TermSetId = termSet.Id;
			taxonomyField.SspId = termSet.TermStore.Id;
			taxonomyField.TargetTemplate = String.Empty;
			taxonomyField.AllowMultipleValues = allowMultiValue;
			taxonomyField.Update();

			taxonomyField = web.Fields[taxonomyField.Id] as TaxonomyField;
			// String replacement swaps every occurrence of the current lookup list id and web id
			// in the schema text for the new ones.
			taxonomyField.SchemaXml = taxonomyField.SchemaXml.Replace(taxonomyField.LookupList, lookupListId.ToString());
			taxonomyField.SchemaXml = taxonomyField.SchemaXml.Replace(taxonomyField.LookupWebId.ToString(), web.ID.ToString());
			taxonomyField.Update();

			return web.Fields[fieldId] as TaxonomyField;
		}

		/// <summary>
		/// Rebinds an existing taxonomy column to the term set, the note column and the web's
		/// hidden taxonomy list, using Update(true) so lists and content types that use it receive
		/// the change. Any failure, such as a missing term store, list or column, makes it return
		/// false instead of throwing.
		/// </summary>
		public static bool FixTaxonomySiteColumn(this TaxonomySession session, SPWeb web, Guid fieldId, Guid noteFieldId, Guid termSetId, Guid groupId)
		{
			try
			{
				if (session.DefaultKeywordsTermStore == null) throw new Exception("The DefaultKeywordsTermStore was not found.");

				var group = session.EnsureGroup(groupId, string.Empty);
				if (group == null) throw new Exception(String.Format("The {0} group was not found.", groupId));

				var termSet = session.EnsureTermSet(group, termSetId, string.Empty, null);
				if (termSet == null) throw new Exception(String.Format("The {0} term set was not found.", termSetId));

				var hiddenList = web.Lists.TryGetList(Constants.Lists.Taxonomy);
				if (hiddenList == null) throw new Exception(String.Format("The {0} list was not found.", Constants.Lists.Taxonomy));

				var taxField = web.TryGetField(fieldId) as TaxonomyField;
				if (taxField == null) throw new Exception(String.Format("The {0} field was not found.", fieldId));

				taxField.AnchorId = Guid.Empty;
				taxField.TermSetId = termSet.Id;
				taxField.TextField = noteFieldId;
				taxField.SspId = termSet.TermStore.Id;
				taxField.TargetTemplate = String.Empty;
				taxField.SchemaXml = taxField.SchemaXml.Replace(taxField.LookupList, hiddenList.ID.ToString());
				taxField.SchemaXml = taxField.SchemaXml.Replace(taxField.LookupWebId.ToString(), web.ID.ToString());

				taxField.Update(true);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the links to the taxonomy column and its note column from the type when each
		/// exists on the parent web, then pushes the change to derived types. The first link is
		/// removed only if that column is a TaxonomyField; the note check accepts any SPField.
		/// </summary>
		public static void RemoveTaxonomySiteColumn(this SPContentType ct, Guid fieldId, Guid noteFieldId)
		{
			if (ct.ParentWeb.Fields.Contains(fieldId))
			{
				if (ct.ParentWeb.Fields[fieldId] is TaxonomyField field) ct.FieldLinks.Delete(field.Id);
			}

			if (ct.ParentWeb.Fields.Contains(noteFieldId))
			{
				if (ct.ParentWeb.Fields[noteFieldId] is SPField field) ct.FieldLinks.Delete(field.Id);
			}

			ct.Update(true);
		}

		#endregion

		/// <summary>
		/// Only spaces are removed: "Start Date" with group "Events" gives "Events_StartDate", and
		/// with no group gives "StartDate".
		/// </summary>
		public static string GetInternalName(this string displayName, string groupName = null)
		{
			var internalName = displayName.Replace(" ", string.Empty);

			if (!String.IsNullOrEmpty(groupName))
			{
				return $"{groupName}_{internalName}";
			}

			return internalName;
		}

		public static string GetUrlFromWebName(this string name)
		{
			// Spaces and leading slashes are removed before encoding, so "/Team & News" becomes
			// "Team&News" and then "Team%26News".
			return HttpUtility.UrlEncode(name.Replace(" ", string.Empty).TrimStart('/'));
		}
	}
}
