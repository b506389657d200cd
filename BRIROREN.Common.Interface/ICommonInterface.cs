namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Settings and user calls of the common library, implemented by CommonApi.
    /// </summary>
    public interface ICommonInterface
    {
        ApiResponse AddSetting(ApplicationParameter _rec);
        ApiResponse DeleteSetting(ApplicationParameter _rec);
        ApiResponse GetSetting();
        ApiResponse GetSetting(string _id);
        ApiResponse UpdateSetting(ApplicationParameter _rec);

        ApiResponse AddUser(ApplicationUser _rec);
        ApiResponse DeleteUser(ApplicationUser _rec);
        ApiResponse GetUser();
        ApiResponse GetUser(string _id);
        ApiResponse UpdateUser(ApplicationUser _rec);
    }
}
