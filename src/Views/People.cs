/*
 * Defines a plain data type holding one read-write name string and nothing else.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using TellaVik.Services;
using TellaVik.ViewModels;
using TellaVik.Views;
using Xamarin.Forms;


namespace TellaVik.Views
{
    public class People
    {
        /// <summary>
        /// Auto-property with no checks, so null or empty values are stored as given.
        /// </summary>
        public string Name { set; get; }
    }
}
