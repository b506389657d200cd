namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Settings and user calls of the common library, implemented by CommonApi.
    /// </summary>
    public interface ICommonInterface
    {
        ApiResponse AddSetting(ApplicationParameter parameter);
        ApiResponse DeleteSetting(ApplicationParameter parameter);
        ApiResponse GetSetting();
        ApiResponse GetSetting(string id);
        ApiResponse UpdateSetting(ApplicationParameter parameter);

        ApiResponse AddUser(ApplicationUser user);
        ApiResponse DeleteUser(ApplicationUser user);
        ApiResponse GetUser();
        ApiResponse GetUser(string id);
        ApiResponse UpdateUser(ApplicationUser user);
    }
}
