/*
 * About window; its confirm button only closes it, and nothing else happens here.
 */
namespace FlowMap
{
    using System.Windows;

    /// <summary>
    /// flowMap_Info.xaml 的交互逻辑：关于
    /// </summary>
    public partial class flowMap_Info : Window
    {
        public flowMap_Info()
        {
            InitializeComponent();
        }

        private void btn_Sure_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
