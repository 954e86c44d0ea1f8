namespace CaldaToExample.Generators {
	public class MelretixExtensionParameterCodes {
		public const string MELRETIX_EXAMPLE_CONTROLLER_BOOL = "DEC_B";
		public const string MELRETIX_EXAMPLE_CONTROLLER_STRING = "DEC_S";
		public const string MELRETIX_EXAMPLE_CONTROLLER_INT = "DEC_I";
		public const string MELRETIX_EXAMPLE_CONTROLLER_LIST = "DEC_L";

	}
}
