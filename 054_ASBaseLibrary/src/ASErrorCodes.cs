/*
 * Exposes fixed numeric result codes for input abort, cancellation, empty selection and other
 * input errors, through read-only static properties backed by protected constants that subclasses
 * can also read.
 */
namespace ASBaseLibrary
{
	public class ASErrorCodes
	{
		protected const long ERR_INPUT_USER_ABORT = -2147467260;
		protected const long ERR_INPUT_OTHER_ERROR = -2147467259;
		/// <summary>
		/// This value fits in an Int32, so the checked cast in CancelRuleException succeeds.
		/// </summary>
		protected const long ERR_INPUT_RET_ABORT = -2147483641;
		protected const long ERR_INPUT_USER_CANCEL = 909999;
		protected const long ERR_INPUT_SELECT_NULL = 909995;

		public static long NullSelectionCode
		{
			get { return ERR_INPUT_SELECT_NULL; }
		}

		public static long SelectionCancelCode
		{
			get { return ERR_INPUT_USER_CANCEL; }
		}

		public static long CancelRuleCode
		{
			get { return ERR_INPUT_RET_ABORT; }
		}

		public static long InputErrorCode
		{
			get { return ERR_INPUT_OTHER_ERROR; }
		}

		public static long InputAbortCode
		{
			get { return ERR_INPUT_USER_ABORT; }
		}
	}
}
