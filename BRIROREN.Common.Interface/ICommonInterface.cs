namespace BRIROREN.Common.Interface
{
    /// <summary>
    /// Settings and user calls of the common library, implemented by CommonApi.
    /// </summary>
    public interface ICommonInterface
    {
        ApiResponse AddSetting(ApplicationParameter _p1);
        ApiResponse DeleteSetting(ApplicationParameter _p1);
        ApiResponse GetSetting();
        ApiResponse GetSetting(string _id);
        ApiResponse UpdateSetting(ApplicationParameter _p1);

        ApiResponse AddUser(ApplicationUser _p1);
        ApiResponse DeleteUser(ApplicationUser _p1);
        ApiResponse GetUser();
        ApiResponse GetUser(string _id);
        ApiResponse UpdateUser(ApplicationUser _p1);
    }
}
