/// <summary>
/// A server subCode starts with its code: 401003 is NotAuthorized, case 003 (expired token).
/// </summary>
public enum ResponseCode
{
    NoError = 0,
    NoInternet = 1,
    Invalid = 400,
    NotAuthorized = 401
}
