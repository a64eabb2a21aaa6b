namespace MathNet.Numerics
{
    /// <summary>
    /// Provides methods to define precision within other computations
    /// </summary>
    /// <typeparam name="T">Underlying support type</typeparam>
    public interface IPrecisionSupport<in T> 
    {
        /// <summary>Computes the value of the norm of the vector.</summary>
        double Norm();

        /// <summary>computes ||a - b|| for the two objects.</summary>
        /// <param name="otherValue">The other value to compare to.</param>
        double NormOfDifference(T otherValue);
    }
}
