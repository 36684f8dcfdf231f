/*
 * Splash dialog. The constructor fills five read-only text boxes from the five
 * SplashScreenLanguage getters of a new SplashDO, and both bullet boxes from GetBullet. The Yes
 * and No buttons set DialogResult to true or false for the caller that showed it modally.
 */
using System.Windows;
using MDSQCT.DataModel;

namespace MDSQCT.Views;

/// <summary>
/// Interaction logic for SplashMDS.xaml
/// </summary>

public partial class SplashMDS : Window
{

    public SplashMDS()
    {
        InitializeComponent();

        SplashDO mySplashDO = new SplashDO();

        textBox1.Text = mySplashDO.GetSplashScreenLanguage1().ToString();
        textBox1.IsReadOnly = true;
        textBoxBul1.Text = mySplashDO.GetBullet().ToString();
        textBoxBul1.IsReadOnly = true;
        textBoxBul2.Text = mySplashDO.GetBullet().ToString();
        textBoxBul2.IsReadOnly = true;
        textBox2.Text = mySplashDO.GetSplashScreenLanguage2().ToString();
        textBox2.IsReadOnly = true;
        textBox3.Text = mySplashDO.GetSplashScreenLanguage3().ToString();
        textBox3.IsReadOnly = true;
        textBox4.Text = mySplashDO.GetSplashScreenLanguage4().ToString();
        textBox4.IsReadOnly = true;
        textBox5.Text = mySplashDO.GetSplashScreenLanguage5().ToString();
        textBox5.IsReadOnly = true;
    }

    private void btnNo_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult ends ShowDialog with this value, so no explicit Close is needed.
        this.DialogResult = false;
    }

    private void btnYes_Click(object sender, RoutedEventArgs e)
    {
        this.DialogResult = true;
    }

}
