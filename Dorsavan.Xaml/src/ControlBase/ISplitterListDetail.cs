namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ISpitterListDetail.
    /// </summary>
    /// <remarks>This will be implemented in a SplitterListDetail object.
    /// This interface will allow dynamic calls to the interface 
    /// at runtime.</remarks> 
    public interface ISplitterListDetail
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
        /// <remarks>This will Cancel all Changes.</remarks>
        void Undo();

        /// <summary>
        /// ValidateForm method.
        /// </summary>
        /// <remarks>This method will Validate the Form.</remarks>
        bool ValidateForm();
    }
}
