// Stand-in for the family builder's interface library: TransactionFailException, a transaction of the library that could not be committed.
public class TransactionFailException : System.Exception
{
    public TransactionFailException(string message) : base(message)
    {
    }
}
