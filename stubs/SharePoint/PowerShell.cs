// Stand-in for the SharePoint Server 2013 Management Shell cmdlet base (Microsoft.SharePoint.PowerShell).
using System;
using System.Management.Automation;

namespace Microsoft.SharePoint.PowerShell
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SPCmdletAttribute : Attribute
    {
        public bool RequireLocalFarmExist { get; set; }
        public bool RequireUserFarmAdmin { get; set; }
    }

    /// <summary>A cmdlet that makes one object: its record processing writes what CreateDataObject returns.</summary>
    public abstract class SPNewCmdletBase<TCmdletObject> : PSCmdlet
    {
        protected abstract TCmdletObject CreateDataObject();

        protected override void ProcessRecord() { WriteObject(CreateDataObject()); }
    }
}

namespace Microsoft.SharePoint.Security
{
    /// <summary>The code access permission that SharePoint code may demand; the stand-in demands nothing.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class SharePointPermissionAttribute : Attribute
    {
    }
}
