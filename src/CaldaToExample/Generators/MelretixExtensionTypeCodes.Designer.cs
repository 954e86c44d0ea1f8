namespace CaldaToExample.Generators {
	public class MelretixExtensionTypeCodes {
		public const string IDEMEXAMPLECONTROLLER = "DEMCONTR";
    }
}
