// Stand-in for the maker's Asimov update library: the update packages of the catalog (the file catalog.xml
// of the service's data folder, for example <Catalog><Package Identifier="GUID" Name="BIOS"
// ComponentType="Bios" ReleaseDate="2026-01-05" RequiresRestart="true" /></Catalog>) and the results
// that the update service's client returns.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torritix.Asimov.Update
{
    [XmlType("Package")]
    public sealed class TorritixUpdatePackageInfo
    {
        [XmlAttribute]
        public Guid Identifier { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ComponentType ComponentType { get; set; }

        [XmlAttribute]
        public DateTime ReleaseDate { get; set; }

        [XmlAttribute]
        public bool RequiresRestart { get; set; }
    }

    /// <summary>
    /// Which applicable updates a scan leaves out.
    /// </summary>
    public sealed class UpdateFilterCriteria
    {
        public int ExcludeUpdatesFromLastNDays { get; set; }
    }

    public sealed class OperationProgress
    {
        public string Stage { get; set; }

        /// <summary>
        /// From 0 to 1.
        /// </summary>
        public double Completion { get; set; }
    }

    public abstract class OperationResult
    {
    }

    public sealed class InventoryData : OperationResult
    {
        public Inventory Inventory { get; set; }
    }

    public sealed class ExtendedApplicableUpdatesData : OperationResult
    {
        [Flags]
        public enum AuxiliaryScanCodes
        {
            None = 0,
            REMOTE_ADD_PACKAGE_CONNECTION_ERROR = 1
        }

        public AuxiliaryScanCodes AuxiliaryFlags { get; set; }

        /// <summary>
        /// The applicable updates; null when the catalog could not be reached.
        /// </summary>
        public List<TorritixUpdatePackageInfo> PdkUpdates { get; set; }

        public bool TestAnyAuxiliaryFlags(AuxiliaryScanCodes flags)
        {
            return (AuxiliaryFlags & flags) != 0;
        }
    }

    public sealed class UpdatesDownloadResult : OperationResult
    {
        public List<TorritixUpdatePackageInfo> DownloadedUpdates { get; set; }
    }

    public sealed class ExtendedUpdatesApplyResult : OperationResult
    {
        public List<UpdateComponentApplyResult> UpdateComponentApplyResultList { get; } = new List<UpdateComponentApplyResult>();
    }

    public sealed class UpdateComponentApplyResult
    {
        public int Code { get; set; }
    }

    /// <summary>
    /// Reads the flags of a package's apply result code.
    /// </summary>
    public sealed class ApplyResultCodeUnit
    {
        public const int PackageInstalled = 0x1;
        public const int RebootRequired = 0x2;

        private readonly int _code;

        public ApplyResultCodeUnit(int code)
        {
            _code = code;
        }

        public bool IsPackageInstalled
        {
            get { return (_code & PackageInstalled) != 0; }
        }
    }

    /// <summary>
    /// The texts of the custom notification, from the settings CustomNotificationTitle and CustomNotificationMessage.
    /// </summary>
    public sealed class CustomNotificationXML
    {
        public string Title { get; set; }

        public string Message { get; set; }
    }
}
