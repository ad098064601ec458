/*
 * Declares a moving-average contract: add, clear or seed samples, then read Average and Count.
 */
namespace BridaTec
{
    public interface IMovingAverage
    {
        float Average { get; }

        int Count { get; }

        void AddSample(float val);

        void ClearSamples();

        void InitializeSamples(float val);
    }
}
