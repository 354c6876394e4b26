using Torritix.GUI.Core;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.RALTARIO.ViewModels.Extensions
{
    public static class ComponentInfoExtensions
    {
        /// <summary>
        /// The component information of the listed updates; with selectedOnly, of the selected ones alone.
        /// </summary>
        public static List<ComponentInfo> ToComponentInfo(this IEnumerable<ComponentInfo> updates, bool selectedOnly)
        {
            return updates.Where(update => !selectedOnly || update.IsSelected).ToList();
        }
    }
}
