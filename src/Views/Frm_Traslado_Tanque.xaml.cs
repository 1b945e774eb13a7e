/*
 * Code-behind for a XAML-compiled page: the constructor builds the layout, and two radio-button
 * handlers switch the TxtMotivoRetiro field between hidden and shown.
 */
using DevExpress.XamarinForms.Editors;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Frm_Traslado_Tanque : ContentPage
{
	public Frm_Traslado_Tanque()
	{
		// Creates the controls declared in XAML, so TxtMotivoRetiro exists before any handler
		// touches it.
		InitializeComponent();
	}

    private void SelectedIndexChangedPlantas(object sender, EventArgs e)
    {
        
    }

    private void ClickEntrega(object sender, CheckedChangedEventArgs e)
    {
        // CheckedChanged also fires on unchecking, so this runs whenever the button's state flips,
        // not only when it becomes selected.
        TxtMotivoRetiro.IsVisible = false;
    }

    private void ClickRetiro(object sender, CheckedChangedEventArgs e)
    {
        // Shown whenever this button's checked state changes; the ClickEntrega handler hides it
        // again.
        TxtMotivoRetiro.IsVisible = true;
    }
    private void BTNGUARDA(object sender, EventArgs e) {
       
    }
    private void ComboSelectedIndexChanged(object sender, EventArgs e)
    {

    }

    private void ClickRadio(object sender, CheckedChangedEventArgs e)
    {

    }
}
