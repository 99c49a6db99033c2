/*
 * Edits a list of variable definitions in a grid. The constructor binds the grid to the collection
 * it is given, so rows added, removed or cleared here change the caller's own collection object.
 * One click handler serves every button and chooses by caption: a caption containing "Clear"
 * empties the list, one containing "Delete" removes the selected rows' items, and any other button
 * closes the window.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ExpressionCalculator
{
    /// <summary>
    /// Interaction logic for DefinitionWindow.xaml
    /// </summary>
    public partial class DefinitionWindow : Window
    {
        public ObservableCollection<VariableDefinition> VariableList { get; set; }

        public DefinitionWindow(ObservableCollection<VariableDefinition> variableList)
        {
            InitializeComponent();
            VariableList = variableList;
            DG.DataContext = VariableList;
        }

        private void OnButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            var button = sender as Button;

            if (button != null)
            {
                var text = button.Content.ToString();

                // Captions are matched by substring, and "Clear" is tested first, so a caption
                // holding both words clears the whole list.
                if (!string.IsNullOrEmpty(text) && text.Contains("Clear"))
                {
                    VariableList.Clear();
                }
                else if (!string.IsNullOrEmpty(text) && text.Contains("Delete"))
                {
                    //get all selected rows
                    var selectedCells =  DG.SelectedCells.ToList();

                    // The selection is copied to a list before anything is removed. Several
                    // selected cells in one row give the same item; the repeated Remove finds
                    // nothing and changes nothing.
                    foreach (var dataGridCellInfo in selectedCells)
                    {
                        VariableList.Remove(dataGridCellInfo.Item as VariableDefinition);
                    }
                    
                }
                else
                {
                    Close();    
                }
                
            }
        }

    }
}
