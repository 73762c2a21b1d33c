// Stands in for the coordination-model reader: AuthenticationProvider, where the reader asks for a token.
namespace NavisworksDrawing
{
    public abstract class AuthenticationProvider
    {
        public static AuthenticationProvider Instance { get; private set; }

        public static void SetInstance(AuthenticationProvider provider)
        {
            Instance = provider;
        }

        public abstract string GetToken();
    }
}
