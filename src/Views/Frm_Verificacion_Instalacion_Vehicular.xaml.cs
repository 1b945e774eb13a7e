/*
 * Builds a vehicle-installation checklist page in code. On save, it stores the plate, fleet code,
 * date, user, observations and the codes of the checked boxes in the local database, then tries a
 * remote SQL write. If that write fails, only a toast is shown, and the page always returns to the
 * app shell.
 */
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net;
using System.Net.Http;
using Color = Xamarin.Forms.Color;
using System.Net.Security;
using Xamarin.Forms.Internals;
using static System.Net.WebRequestMethods;


using TellaVik.Clases;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Frm_Verificacion_Instalacion_Vehicular : ContentPage
    {
        /// <summary>
        /// Each field's number is the item code saved when its box is checked. The fields are
        /// filled by InitializeComponent, which the constructor runs before any save can happen.
        /// </summary>
        CheckBox che58, che59, che60, che61, che62, che63, che64, che65, che66, che67, che68, che69, che70, che71, che72, che73, che74,
            che75, che76, che77, che78, che79, che80, che81, che82, che83, che84, che96, che97, che98, che99, che100, che101;
        DevExpress.XamarinForms.Editors.MultilineEdit TxtObservaciones;
        ImageButton guardar;
        Entry mensaje;
        readonly string Placa;
        readonly int Codigo;

        public Frm_Verificacion_Instalacion_Vehicular(string PLACA, int CODIGO)
        {
            InitializeComponent();
            Placa = PLACA;
            Codigo = CODIGO;
        }

        async void BTNGUARDA(object sender, EventArgs e)
        {
            // Disabling the page stops a second tap from saving a duplicate record while the
            // awaits below run.
            IsEnabled = false;

            var Detalle = new Cls_Verificacion_Instalacion_Vehicular();
            Detalle.UsuarioIntGrado = App.UsuarioActualApp.IDUSUARIOINTEGRADO;
            Detalle.Fecha = App.Database.GetAdjustedDateTime();
            Detalle.Flota = Codigo;
            Detalle.Placa = Placa;
            Detalle.Observaciones = TxtObservaciones.Text;

            // Cada casilla marcada agrega su código al frente de la lista, como en el reporte de servicio técnico.
            string detalles = null;
            var casillas = new[] { che58, che59, che60, che61, che62, che63, che64, che65, che66, che67, che68, che69, che70, che71, che72, che73, che74,
                che75, che76, che77, che78, che79, che80, che81, che82, che83, che84, che96, che97, che98, che99, che100, che101 };
            // Codes pair with casillas by index, so both arrays must keep the same order and
            // length.
            var codigos = new[] { 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 96, 97, 98, 99, 100, 101 };
            for (int i = 0; i < casillas.Length; i++)
            {
                if (casillas[i].IsChecked == true)
                {
                    // Prepending reverses the order and leaves a trailing comma: checking 58 and
                    // 60 gives "58," then "60,58,". If no box is checked, the value stays null.
                    detalles = codigos[i] + "," + detalles;
                }
            }
            Detalle.ID_Tipo_verificacion = detalles;

            await App.Database.SaveVerificacionInstalacionVehicularAsync(Detalle);

            await DisplayAlert("Alert", "El registro se guardo correctamente", "OK");

            // The hidden mensaje entry is passed to the remote write, and a false result is
            // treated as no connection.
            if (!await DB_SQL.Escribe_Verificacion_Instalacion_Vehicular_SQL(mensaje))
            {
                await this.DisplayToastAsync("No hay Internet Verifique Conexión", 10000);
            }

            IsEnabled = true;

            // Replacing the main page leaves this form whether or not the upload succeeded.
            Application.Current.MainPage = new AppShell();
        }

        private void InitializeComponent()
        {
            Title = "Verificación para instalación vehicular";

            var contenido = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(10),
                Padding = new Thickness(10)
            };

            void AgregarTitulo(string texto, double tamano)
            {
                contenido.Children.Add(new Label
                {
                    Text = texto,
                    FontSize = tamano,
                    Margin = new Thickness(7),
                    FontAttributes = FontAttributes.Bold
                });
            }

            CheckBox AgregarRenglon(string texto)
            {
                var casilla = new CheckBox { IsChecked = false };
                var renglon = new StackLayout { Orientation = StackOrientation.Horizontal };
                renglon.Children.Add(casilla);
                renglon.Children.Add(new Label { Text = texto, FontSize = 18 });
                contenido.Children.Add(renglon);
                return casilla;
            }

            AgregarTitulo("Verificación para instalación vehicular", 20);

            AgregarTitulo("1. Compartimiento del motor", 18);
            che58 = AgregarRenglon("Nivel de aceite del motor.");
            che59 = AgregarRenglon("Manguera de radiador y abrazaderas.");
            che60 = AgregarRenglon("Nivel de líquido de embrague.");
            che61 = AgregarRenglon("Nivel de líquido de frenos.");
            che62 = AgregarRenglon("Nivel de líquido lavaparabrisas.");
            che63 = AgregarRenglon("Seguridad de la batería / nivel de electrolito.");
            che64 = AgregarRenglon("Filtro de combustible.");
            che96 = AgregarRenglon("Derrames de aceite.");

            AgregarTitulo("2. Lado derecho (desde el frente)", 18);
            che65 = AgregarRenglon("Espejos, intactos y seguros.");
            che66 = AgregarRenglon("Funcionamiento de puertas y cerraduras.");
            che67 = AgregarRenglon("Llantas: abolladuras, óxido, grietas.");
            che68 = AgregarRenglon("Neumáticos: banda de rodadura e inflado.");
            che98 = AgregarRenglon("Ranas y Tacos.");

            AgregarTitulo("3. Frente del vehículo", 18);
            che69 = AgregarRenglon("Parabrisas.");
            che70 = AgregarRenglon("Faros y luces de conducción.");
            che71 = AgregarRenglon("Indicadores de izquierda y derecha.");
            che72 = AgregarRenglon("Tomas de aire libres de suciedad.");

            AgregarTitulo("4. Cabina", 18);
            che73 = AgregarRenglon("Freno de estacionamiento.");
            che74 = AgregarRenglon("Calefacción y aire acondicionado.");
            che75 = AgregarRenglon("Freno, verifique moviendo el automóvil hacia adelante.");
            che76 = AgregarRenglon("Cinturones de seguridad en buen estado.");
            che77 = AgregarRenglon("Extintor de incendios seguro y actualizado.");
            che97 = AgregarRenglon("Asientos Deteriorados.");

            AgregarTitulo("5. Parte trasera del vehículo", 18);
            che78 = AgregarRenglon("Indicadores, luces traseras y luces de freno.");
            che79 = AgregarRenglon("Rueda de repuesto.");
            che80 = AgregarRenglon("Matricula/Patente sin daños.");

            AgregarTitulo("6. Lado izquierdo (desde el frente)", 18);
            che81 = AgregarRenglon("Espejos, intactos y seguros.");
            che82 = AgregarRenglon("Funcionamiento de puertas y cerraduras.");
            che83 = AgregarRenglon("Llantas: abolladuras, óxido, grietas.");
            che84 = AgregarRenglon("Neumáticos: banda de rodadura e inflado.");
            che99 = AgregarRenglon("Ranas y Tacos.");

            AgregarTitulo("7. Otros", 18);
            che100 = AgregarRenglon("Perdida Fuerza del Motor.");
            che101 = AgregarRenglon("Escape Libre.");

            TxtObservaciones = new DevExpress.XamarinForms.Editors.MultilineEdit
            {
                TextColor = Color.Black,
                LabelText = "Observaciones:",
                BackgroundColor = Color.FromHex("#31FFFFFF"),
                BorderColor = Color.LightGray,
                BorderThickness = 1,
                CornerRadius = new CornerRadius(4),
                PlaceholderColor = Color.Gray,
                MinLineCount = 3,
                IsVisible = true,
                MaxCharacterCount = 150
            };
            Grid.SetRow(TxtObservaciones, 2);
            contenido.Children.Add(TxtObservaciones);

            var desplazamiento = new ScrollView { Content = contenido };

            var barraInferior = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Padding = new Thickness(10),
                BackgroundColor = Color.FromHex("#263987")
            };

            guardar = new ImageButton
            {
                Source = "save.png",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.FromHex("#E08A15"),
                WidthRequest = 80,
                Padding = new Thickness(5),
                BorderWidth = 2,
                BorderColor = Color.FromHex("#E08A15"),
                HeightRequest = 60,
                CornerRadius = 8,
                Margin = new Thickness(0)
            };
            guardar.Clicked += BTNGUARDA;
            barraInferior.Children.Add(guardar);

            mensaje = new Entry { IsVisible = false };
            barraInferior.Children.Add(mensaje);

            var raiz = new StackLayout();
            raiz.Children.Add(desplazamiento);
            raiz.Children.Add(barraInferior);

            Content = raiz;
        }
    }

}
