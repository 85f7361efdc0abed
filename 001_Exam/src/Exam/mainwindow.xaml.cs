/*
 * Shows the loaded clothes with a category filter. The constructor creates the shared provider,
 * fills the item list and the category list (with an all-categories entry at the top), then sets
 * itself as DataContext. Picking a category stores its title and raises PropertyChanged for
 * ClothesList, whose getter filters the stored items on each read.
 */
using exam.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace exam
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        IEnumerable<Clothes>? _clothes = null;
        public List<ClothesCategory> ClothesCategoriesList { get; set; }
        public IEnumerable<Clothes> ClothesList
        {
            get
            {
                // Until a selection is made, selectedCategory is empty, so only items with an
                // empty Category pass. The all-categories title lets every item through.
                return _clothes.Where(c => this.selectedCategory == "Все категории" || c.Category == this.selectedCategory);
            }
            set 
            {
                this._clothes = value;
            }
        }
        public string selectedCategory = "";
        public MainWindow()
        {
            InitializeComponent();
            Globals.dataProvider = new JsonDataProvider();
            ClothesList = Globals.dataProvider.GetClothes();
            ClothesCategoriesList = Globals.dataProvider.GetClothesCategories().ToList();
            ClothesCategoriesList.Insert(0, new ClothesCategory { Title = "Все категории" });
            // Set after both lists are filled: neither setter notifies the bindings.
            DataContext = this;
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown(); 
        }

        private void CategoryFilterComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            selectedCategory = (CategoryFilterComboBox.SelectedItem as ClothesCategory).Title;
            Invalidate();
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private void Invalidate()
        {
            // The name must match the ClothesList property so that bindings re-read the getter and
            // apply the new filter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ClothesList"));
        }
    }
}
