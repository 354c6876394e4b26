// Stand-in for the maker's Asimov update library: the system inventory that the update service reports,
// read by XmlSerializer from the file inventory.xml of the service's data folder, for example
// <Inventory><OperatingSystem Version="10.0" Architecture="x64" /><DeviceList><PciDevice Description="Network"
// DeviceId="8086:15BB"><Application ComponentType="Driver" Version="1.2" PackageVersion="0" /></PciDevice></DeviceList></Inventory>
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torritix.Asimov.Update
{
    public enum ComponentType
    {
        Application,
        Bios,
        Driver,
        Firmware
    }

    public sealed class Inventory
    {
        public InventoryOperatingSystem OperatingSystem { get; set; }

        [XmlArrayItem("PciDevice", typeof(InventoryPciDevice))]
        [XmlArrayItem("AcpiPnpDevice", typeof(InventoryAcpiPnpDevice))]
        [XmlArrayItem("ComponentDevice", typeof(InventoryComponentDevice))]
        [XmlArrayItem("ApplicationComponentDevice", typeof(InventoryApplicationComponentDevice))]
        [XmlArrayItem("ExtensionDevice", typeof(InventoryExtensionDevice))]
        [XmlArrayItem("SoftwareComponentDevice", typeof(InventorySoftwareComponentDevice))]
        public List<InventoryDevice> DeviceList { get; set; } = new List<InventoryDevice>();
    }

    public sealed class InventoryOperatingSystem
    {
        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string SpVersion { get; set; }

        [XmlAttribute]
        public string Architecture { get; set; }
    }

    /// <summary>
    /// An installed application, driver or firmware of a device.
    /// </summary>
    public sealed class InventoryApplication
    {
        [XmlAttribute]
        public ComponentType ComponentType { get; set; }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string PackageVersion { get; set; }
    }

    public abstract class InventoryDevice
    {
        [XmlAttribute]
        public string Description { get; set; }

        [XmlElement("Application")]
        public List<InventoryApplication> Application { get; set; } = new List<InventoryApplication>();
    }

    public sealed class InventoryPciDevice : InventoryDevice
    {
        [XmlAttribute]
        public string DeviceId { get; set; }
    }

    public sealed class InventoryAcpiPnpDevice : InventoryDevice
    {
        [XmlAttribute]
        public string HardwareId { get; set; }
    }

    public sealed class InventoryComponentDevice : InventoryDevice
    {
        [XmlAttribute]
        public string ServiceTag { get; set; }
    }

    public sealed class InventoryApplicationComponentDevice : InventoryDevice
    {
        [XmlAttribute]
        public string PackageFamilyName { get; set; }
    }

    public sealed class InventoryExtensionDevice : InventoryDevice
    {
        [XmlAttribute]
        public string ExtensionID { get; set; }
    }

    public sealed class InventorySoftwareComponentDevice : InventoryDevice
    {
        [XmlAttribute]
        public string SoftwareComponentClassID { get; set; }
    }
}
