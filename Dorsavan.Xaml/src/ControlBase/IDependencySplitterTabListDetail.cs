namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// IDependancySplitterTabListDetail interface.
    /// </summary>
    /// <remarks>This will be implemented in DependencySplitterTabListDetail object.
    /// This interface will allow dynamic construcation of the object
    /// at runtime.</remarks> 
    public interface IDependencySplitterTabListDetail
    {
        /// <summary>
        /// ConfigureComboBoxID method.
        /// </summary>
        /// <remarks>This method will setup the ComboBox ID.</remarks>
        void ConfigureComboBoxID();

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
        /// Populate method.
        /// </summary>
        /// <remarks>This method populate the Collection object.</remarks>
        void Populate();

        /// <summary>
        /// Save method.
        /// </summary>
        /// <remarks>This method will Save the Interface.
        /// New for Insert, Edit for Update.</remarks>
        bool Save();

        /// <summary>
        /// Search method.
        /// </summary>
        /// <remarks>This method will Search the database for records.</remarks>
        void Search();

        /// <summary>
        /// TransferListToDetail method.
        /// </summary>
        /// <remarks>This method updates the Interface Element Values base on the contents
        /// of the selected Model Class.</remarks>
        void TransferListToDetail();

        /// <summary>
        /// ValidateForm method.
        /// </summary>
        /// <remarks>This method will Validate the Form.</remarks>
        bool ValidateForm();
    }
}
