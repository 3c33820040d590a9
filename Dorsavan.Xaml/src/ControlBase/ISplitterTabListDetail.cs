namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ISplitterTabListDetail.
    /// </summary>
    /// <remarks>This will be implemented in SplitterTabListDetail object.
    /// This interface will allow dynamic construcation of the object
    /// at runtime.</remarks> 
    public interface ISplitterTabListDetail
    {
        /// <summary>
        /// Delete.
        /// </summary>
        /// <remarks>This method will Delete a Record.</remarks>
        void Delete();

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
        bool Save();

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
