// Stand-in for the maker's App.Core library: what an application tells the update service about itself.
namespace Torritix.App.Core
{
    public sealed class ApplicationInfo
    {
        public ApplicationInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
