/*
 * Failure categories held in SSOException.SSOErrorType; SSOConfigItem sets the name, serialization
 * and mismatch values itself after failed checks.
 */
namespace SSOBaseFunctionality
{
    public enum SSOErrorTypes { 
        UndehandledComException, 
        UndehandledSystemException, 
        ConnectionFailure , 
        ApplicationDoesNotExist, 
        ApplicationAlreadyExists,
        ApplicationNameCannotBeNull,
        AplicationNameIsEmptyString,
        SerializationException,
        DeSerializationException,
        ItemMismatchException,
        NotAuthorized
    }
}
