/*
 * Wraps COM and general exceptions into one exception type. It sets SSOErrorType so callers can
 * branch on a category instead of raw codes. COM failures also record their HRESULT as text. Both
 * wrapping constructors trace the source exception and pass on its message and its inner
 * exception, not the exception itself.
 */
using System;
using Microsoft.Services.Tools.SDC.Tracing.SSO;



namespace SSOBaseFunctionality
{
	[Serializable()]
	public class SSOException : System.Exception
	{
		public string ErrorMessage
		{
			get {return base.Message;}
		}
		#region Properties
		private string _HexErrorCode;
		public string HexErrorCode
		{
			get {return _HexErrorCode;}
			set {_HexErrorCode = value;}
		}
		private SSOErrorTypes _SSOErrorType;
		public SSOErrorTypes SSOErrorType
		{
			get {return _SSOErrorType;}
			set {_SSOErrorType = value;}
		}
		#endregion
		public SSOException(string errorMessage) : base (errorMessage)
		{
		}

		public SSOException(string errorMessage, Exception innerEx) : base (errorMessage, innerEx)
		{
		}

		public SSOException(System.Runtime.InteropServices.COMException ex) : base(ex.Message, ex.InnerException)
		{
			// ErrorCode is formatted as eight uppercase hex digits; for example, 255 becomes
			// "0x000000FF". The switch compares these exact strings.
			this.HexErrorCode = "0x" + ex.ErrorCode.ToString("X8");

			switch (this.HexErrorCode)
			{
				case "0xC0002A0F":
					this.SSOErrorType = SSOErrorTypes.ConnectionFailure;
					break;
				case "0xC0002A04":
					this.SSOErrorType = SSOErrorTypes.ApplicationDoesNotExist;
					break;
				case "0xC0002A00":
					this.SSOErrorType = SSOErrorTypes.ApplicationAlreadyExists;
					break;
				default:
					this.SSOErrorType = SSOErrorTypes.UndehandledComException;
					break;
			}
			TraceManager.SmartTrace.TraceError(ex);			
		}

		public SSOException(System.Exception ex) : base(ex.Message, ex.InnerException)
		{
			this.HexErrorCode = string.Empty;
			// This compares the full type name exactly, so a subclass of
			// UnauthorizedAccessException falls to the default category.
			switch (ex.GetType().ToString())
			{
				case "System.UnauthorizedAccessException":
					this.SSOErrorType = SSOErrorTypes.NotAuthorized;
					break;
				default:
					this.SSOErrorType = SSOErrorTypes.UndehandledSystemException;
					break;
			}
			TraceManager.SmartTrace.TraceError(ex);
		}
	}
}
