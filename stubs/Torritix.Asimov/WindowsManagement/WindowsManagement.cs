// Stand-in for the maker's Asimov Windows management library: queries WMI through System.Management.
using System;
using System.Management;
using Torritix.Asimov.Logger;

namespace Torritix.Asimov.WindowsManagement
{
    public sealed class Win32_OperatingSystemModel
    {
        public string Caption { get; set; }
    }

    public static class WindowsManagement
    {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(WindowsManagement));

        /// <summary>
        /// The operating system that WMI reports, or null where WMI can't answer.
        /// </summary>
        public static Win32_OperatingSystemModel GetOperatingSystemModel()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem"))
                {
                    foreach (ManagementBaseObject operatingSystem in searcher.Get())
                    {
                        return new Win32_OperatingSystemModel { Caption = (string)operatingSystem["Caption"] };
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("WMI can't answer.", ex);
            }
            return null;
        }
    }
}
