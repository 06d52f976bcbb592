/// <summary>
/// Notification permission state: not yet asked, denied or authorized, valued 0 to 2.
/// </summary>
public enum OSNotificationPermission {
   NotDetermined,
   Denied,
   Authorized
}
