/*
 * Event handlers for a technical-service report page: they load the tank series for the typed
 * client code, show the capacity of the chosen series, show or hide the accessory field, collect
 * photos from a modal picker, and switch which report section is visible. The photo flow shares
 * the _myModalPageFotos field and the ItemsImagenes list between the button handler and the
 * app-wide ModalPopping handler.
 */
using System;
using System.ComponentModel;
using TellaVik.Clases;
using Xamarin.Forms;

namespace TellaVik.Views
{
    public partial class Frm_ReporteServicioTecnico : ContentPage
    {
        private async void LlenaCodigo(object sender, TextChangedEventArgs e)
        {

            // Runs on every text change, so the series list is queried again with the code as it
            // stands after each keystroke.
            ComboSerie.ItemsSource = await App.Database.GetSeriesTanquesAsync(TxtCodigoCliente.Text);


        }
        void CambioAccesorio(object sender, PropertyChangedEventArgs e)
        {
            if (CheCambioAccesorio.IsToggled==true)
            {
                TxtAccesorio.IsVisible = true;
            }
            else
            {
                TxtAccesorio.IsVisible = false;
            }
        }
        void IngresaCapacidad(object sender, EventArgs e)
        {
            Cls_Registra_Tanque Serie = (Cls_Registra_Tanque)ComboSerie.SelectedItem;
            if (Serie!=null)
            {
                // Concatenating with an empty string turns the numeric capacity into text; with no
                // series selected the field is cleared instead.
                capacidad.Text = "" + Serie.CapacidadLitros;
            }
            else
            {
                capacidad.Text =null;
            }
            
        }

        private async void BtnGuardaFoto(object sender, EventArgs e)
        {
            //Abre Foto
            Application.Current.ModalPopping -= HandleModalPoppingFotos;
            Application.Current.ModalPopping += HandleModalPoppingFotos;

            // The picker starts from the current image list, and the field keeps a reference so
            // the popping handler can recognise this exact modal.
            _myModalPageFotos = new frmSeleccionarImagen(ItemsImagenes);


            await Application.Current.MainPage.Navigation.PushModalAsync(_myModalPageFotos);
            
        }

        void HandleModalPoppingFotos(object sender, ModalPoppingEventArgs e)
        {
            // ModalPopping fires for every modal the application closes, so only this picker's
            // closing is handled here.
            if (object.ReferenceEquals(e.Modal, _myModalPageFotos))
            {
                // A null list from the picker leaves the previously chosen images unchanged.
                if(_myModalPageFotos.ItemsImagenes!=null)
                {
                    ItemsImagenes = _myModalPageFotos.ItemsImagenes;
                }
                // Unsubscribe
                _myModalPageFotos = null;
                // Once the picker has closed, the handler detaches itself so later unrelated
                // modals no longer reach this page.
                Application.Current.ModalPopping -= HandleModalPoppingFotos;
            }
        }



        //Trasiego
        private async void ClickTrasiegoTanque(object sender, CheckedChangedEventArgs e)
        {
            // Trasiego shows only the Desinstalacion section, the same layout several report codes
            // select below.
            incidencia.IsVisible = false;
            mantenimiento.IsVisible = false;
            instalacion.IsVisible = false;
            Desinstalacion.IsVisible = true;
        }


        //Cambio tipos de reporte
        void ComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // The four sections are switched so that exactly one is visible for each recognised
            // code.
            Cls_Tipo_Reporte Selecionado = (Cls_Tipo_Reporte)ComboReporte.SelectedItem;

            // Code 22 shows instalacion, 26 mantenimiento and 27 incidencia; codes 180, 182, 183,
            // 203 and 205 all show Desinstalacion. Any other code matches no branch and leaves the
            // sections as they were.
            if (Selecionado.Codigo == 22)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = true;
                    Desinstalacion.IsVisible = false;
                }

                if (Selecionado.Codigo == 26)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = true;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = false;
                }

                if (Selecionado.Codigo == 27)
                {
                    incidencia.IsVisible = true;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = false;
                }
                if (Selecionado.Codigo == 180)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = true;
                }
                if (Selecionado.Codigo == 183)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = true;
                }
                if (Selecionado.Codigo == 182)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = true;
                }
                if (Selecionado.Codigo == 205)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = true;
                }
                if (Selecionado.Codigo == 203)
                {
                    incidencia.IsVisible = false;
                    mantenimiento.IsVisible = false;
                    instalacion.IsVisible = false;
                    Desinstalacion.IsVisible = true;
                }
          
        }
    }
}
