namespace TellaVik.Services
{
    // Restante de la plantilla Shell: App lo registra y nada lo pide.
    public class MockDataStore
    {
    }
}
