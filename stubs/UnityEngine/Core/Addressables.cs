// Stand-in for the Addressables package (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement):
// an asset is loaded by its address ("Assets/..." path) from the host's registry and the project's
// asset files, as a bundle path is.
using UnityEngine.StandIn;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    public struct AsyncOperationHandle<TObject>
    {
        private readonly TObject result;

        internal AsyncOperationHandle(TObject result)
        {
            this.result = result;
        }

        public TObject Result
        {
            get { return result; }
        }

        public bool IsDone
        {
            get { return true; }
        }

        public AsyncOperationStatus Status
        {
            get { return result == null ? AsyncOperationStatus.Failed : AsyncOperationStatus.Succeeded; }
        }

        public TObject WaitForCompletion()
        {
            return result;
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            return new AsyncOperationHandle<TObject>((TObject)(object)Host.LoadAsset(key as string, typeof(TObject), false));
        }
    }
}
