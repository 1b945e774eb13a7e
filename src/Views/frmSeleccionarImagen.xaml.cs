/*
 * Lets the user pick or take photos and collects each one's bytes into a list of
 * Cls_Lista_Imagenes that this modal page shares with whoever created it. Both picking and camera
 * capture copy the photo stream into memory, show the photo in ImagenResultado, store its bytes in
 * ByteImagen and then append an entry through CargaImagenes. The txtcantidad label tracks the
 * list's count, and Listo closes the modal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TellaVik.Clases;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TellaVik.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmSeleccionarImagen : ContentPage
    {
        public Image ImagenDevolver;
        public Stream StreamDevolver;
        public Stream stream;
        public byte[] ByteImagen;
        public List<TellaVik.Clases.Cls_Lista_Imagenes> Data { get; set; }

        public List<TellaVik.Clases.Cls_Lista_Imagenes> ItemsImagenes = new List<TellaVik.Clases.Cls_Lista_Imagenes>();

        public frmSeleccionarImagen()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Stores the caller's list itself, not a copy, so photos added here also appear in the
        /// caller's list after the page closes.
        /// </summary>
        public frmSeleccionarImagen(List<TellaVik.Clases.Cls_Lista_Imagenes> itemsImagenes)
        {
            InitializeComponent();
            try
            {
                // Reading Count throws on a null argument, so the catch replaces a null list with
                // an empty one.
                int i = itemsImagenes.Count;
                ItemsImagenes = itemsImagenes;
            }
            catch (Exception)
            {
                ItemsImagenes = new List<Clases.Cls_Lista_Imagenes>();
            }
        }
        private async void Seleccionar_Clicked(object sender, EventArgs e)
        {
            var photo = await MediaPicker.PickPhotoAsync(new MediaPickerOptions { Title = "Seleccione una Imagen" });
            if (photo != null)
            {
                // The same stream field is later handed to the image source, so it must stay open
                // after this method ends.
                stream =  await photo.OpenReadAsync();
                using (MemoryStream memStream = new MemoryStream())
                {
                    stream.CopyTo(memStream);
                    // The copy left the stream at its end; rewinding lets ImageSource read the
                    // photo from its first byte.
                    stream.Position = 0;
                    ImagenResultado.Source = ImageSource.FromStream(() =>
                    {
                        return stream;
                    });
                    // GetImageBytes copies from the current position, so memStream is rewound
                    // first or the result would be empty.
                    memStream.Position = 0;
                    ByteImagen = GetImageBytes(memStream);
                    CargaImagenes();
                }
            }
        }
        /// <summary>
        /// Copies everything from the stream's current position to its end into a new array; a
        /// stream already at its end yields a zero-length array.
        /// </summary>
        private byte[] GetImageBytes(Stream stream)
        {
            byte[] imageBytes;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                imageBytes = memoryStream.ToArray();
            }

            return imageBytes;
        }
        private async void Camara_Clicked(object sender, EventArgs e)
        {
            // On devices without capture support the button does nothing.
            if (MediaPicker.IsCaptureSupported)
            {
                FileResult photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions { Title = "Camara" });
                if (photo != null)
                {
                    stream = await photo.OpenReadAsync();
                    using (MemoryStream memStream = new MemoryStream())
                    {
                        stream.CopyTo(memStream);
                        stream.Position = 0;
                        ImagenResultado.Source = ImageSource.FromStream(() =>
                        {
                            return stream;
                        });
                        memStream.Position = 0;
                        ByteImagen = GetImageBytes(memStream);
                        CargaImagenes();
                    }
                }
            }
        }

        private async void Listo_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Appends the latest ByteImagen and updates the label, e.g. after a third photo it reads
        /// "CANTIDAD DE IMAGENES: 3".
        /// </summary>
        private void CargaImagenes()
        {
            Cls_Lista_Imagenes objImagen= new Cls_Lista_Imagenes();
            objImagen.Imagen = ByteImagen;
            ItemsImagenes.Add(objImagen); 
            if (ItemsImagenes.Count > 0)
            {
                txtcantidad.Text = "CANTIDAD DE IMAGENES: " + ItemsImagenes.Count.ToString();
            }            
        }
        private async void NuevaImagen(object sender, EventArgs e)
        {                      
            // Adds whatever ByteImagen holds, which is null if no photo has been picked yet.
            Cls_Lista_Imagenes objImagen = new Cls_Lista_Imagenes();
            objImagen.Imagen = ByteImagen;
            ItemsImagenes.Add(objImagen);
            if (ItemsImagenes.Count > 0)
            {
                await DisplayAlert("Alert", "cantidad:" + ItemsImagenes.Count.ToString(), "ok"); 
            }
        }
        /// <summary>
        /// Refreshes the label each time the page shows, so it reflects entries that were already
        /// in the list passed to the constructor.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                txtcantidad.Text = "CANTIDAD DE IMAGENES: " + ItemsImagenes.Count.ToString();
            }
            catch (Exception)
            {
                txtcantidad.Text = "CANTIDAD DE IMAGENES: ";
            }
        }

        private void BtnEliminar(object sender, EventArgs e)
        {            
            // Assigns a new list rather than clearing the old one, so the list the caller passed
            // in keeps its entries.
            ItemsImagenes = new List<Cls_Lista_Imagenes>();
            txtcantidad.Text = "CANTIDAD DE IMAGENES: " + ItemsImagenes.Count.ToString();
        }
    }
}
