using System;
using  System.Collections.ObjectModel ;
using System.Linq;
using System.Windows;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for DefinitionWindow.xaml
    /// </summary>
    public partial class DefinitionWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefinitionWindow"/> class.
        /// </summary>
        /// <param name="variableList">The variable list.</param>
        public DefinitionWindow(ObservableCollection<VariableDefinition> variableList)
        {
            // The list is shared with the caller, not copied, so deleting or clearing here changes
            // the caller's definitions directly.
            InitializeComponent();
            VariableList = variableList;
            DG.DataContext = VariableList;
        }
        /// <summary>
        /// Gets or sets the variable list.
        /// </summary>
        /// <value> the variable list.</value>
        public  ObservableCollection<VariableDefinition>  VariableList { get; set; }
        private void OnButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button == null) return;
            // Buttons are identified by their caption text, so renaming a caption in the XAML
            // changes what the button does. Any caption without "Clear" or "Delete" closes the
            // window.
            var title = button.Content.ToString();
            if (!string.IsNullOrEmpty(title) && title.Contains("Clear"))
                VariableList.Clear();
            else if (!string.IsNullOrEmpty(title) && title.Contains("Delete"))
            {
               // The selected cells are taken into a list first, since removing rows shifts the
               // live SelectedCells. A row can appear more than once; a second Remove of the same
               // item just returns false.
               var list =  DG.SelectedCells.ToList();
               foreach (var item in list)
               {
                   VariableList.Remove(item.Item as VariableDefinition );
               }
            }
            else
                Close();
        } 
    }
}
