namespace TellaVik.ViewModels
{
    // Restante de la plantilla Shell: AboutPage.xaml lo toma como BindingContext y nada se enlaza a él.
    public class AboutViewModel
    {
    }
}
