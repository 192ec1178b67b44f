// Stands in for UniRx's IProgress<T> (namespace UniRx): a sink for progress reports.
namespace UniRx
{
    public interface IProgress<T>
    {
        void Report(T value);
    }
}
