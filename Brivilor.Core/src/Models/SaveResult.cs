/*
 * Pairs a success flag with an optional result. Successs sets both, while Failed leaves Result at
 * its default.
 */
namespace Brivilor.Core.Models;

public class SaveResult<T>
{
    public bool IsSuccess { get; set; }
    public T? Result { get; set; }

    public static SaveResult<T> Successs(T result)
    {
        return new SaveResult<T>
        {
            IsSuccess = true,
            Result = result,
        };
    }

    public static SaveResult<T> Failed()
    {
        return new SaveResult<T>
        {
            IsSuccess = false
        };
    }
}
