namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ITabListDetail.
    /// </summary>
    /// <remarks>This will be implemented in FormTabListDetail object.
    /// This interface will allow dynamic construcation of the fomw
    /// at runtime.</remarks> 
    public interface ITabListDetail
    {
        /// <summary>
        /// Delete method will allow the Interface to Delete a record.
        /// </summary>
        /// <param name="npIndex">Current Record.</param>
        void Delete(int npIndex);

        /// <summary>
        /// New method.
        /// </summary>
        /// <remarks>This change the Interface to Insert mode.</remarks>
        void New();

        /// <summary>
        /// Save method.
        /// </summary>
        /// <remarks>This method will Save the Interface.
        /// New for Insert, Edit for Update.</remarks>
        string Save();

        /// <summary>
        /// TransferListToDetail method.
        /// </summary>
        /// <remarks>This method updates the Interface Element Values base on the contents
        /// of the selected Model Class.</remarks>
        void TransferListToDetail();

        /// <summary>
        /// Undo method.
        /// </summary>
        /// <remarks>This will Undo all Changes.</remarks>
        void Undo();

        /// <summary>
        /// ValidateForm method.
        /// </summary>
        /// <remarks>This method will Validate the Form.</remarks>
        bool ValidateForm();
    }
}
