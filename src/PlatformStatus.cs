/// <summary>
/// Initialization state of a platform, returned by IPlatform.Status; NotInitialized is the zero
/// default.
/// </summary>
public enum PlatformStatus
{
	NotInitialized,
	Initalized,
	NotAvailable
}
