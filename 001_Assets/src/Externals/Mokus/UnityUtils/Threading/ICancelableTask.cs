using System.Threading.Tasks;

namespace Externals.Mokus.UnityUtils.Threading
{
    // A job that runs in the background until it ends or is cancelled.
    public interface ICancelableTask
    {
        Task Run();

        void Cancel();
    }
}
