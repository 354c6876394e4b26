namespace Torritix.RALTARIO.ViewModels.Interface
{
    public interface IToastResultViewModel
    {
        /// <summary>
        /// Setting it runs the toast command of that id.
        /// </summary>
        string CommandId { get; set; }
    }
}
