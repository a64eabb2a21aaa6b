/*
 * Empty marker types that tag request parameters and result models.
 */
namespace FensaZa.Communication
{
    public class Message
    {
    }

    public class Params : Message
    {

    }

    public class Model : Message
    {
    }
}
