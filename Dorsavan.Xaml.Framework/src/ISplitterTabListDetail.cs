/*
 * Contract for a list-and-detail screen over type T: record navigation, edit actions, form
 * validation and access to its view model.
 */
using System.Windows;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using System.Windows.Controls;

namespace Dorsavan.Xaml.Framework
{
    public interface ISplitterTabListDetail<T>
    {
        void FirstRecord();
        void LastRecord();
        void NextRecord();
        void PreviousRecord();

        void Delete();
        void New();
        void Save();
        void TransferListToDetail();
        void Undo();

        bool ValidateForm();

        DependencySplitterTabListDetailClass<T> viewModel { get; set; }
    }
}
