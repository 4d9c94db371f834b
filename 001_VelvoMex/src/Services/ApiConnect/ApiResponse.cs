/*
 * Generic result wrapper: a Successful flag, a typed Result, and a nullable ErrorCode with an
 * ErrorMessage.
 */
namespace VelvoMex.Services.ApiConnect
{
    public class ApiResponse<T>
    {
        public bool Successful { get; set; }

        public T Result { get; set; }

        public int? ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
