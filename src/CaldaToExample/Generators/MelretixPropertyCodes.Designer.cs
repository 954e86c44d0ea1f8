namespace CaldaToExample.Generators {
	public class MelretixPropertyCodes {
		public const string MELRETIX_EXAMPLE_CONTROLLER = "DEMCTRL";
	}
}
