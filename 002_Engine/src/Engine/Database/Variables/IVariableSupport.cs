/*
 * Something that owns local variables (an Ability). Actions read and write their variables through
 * it while they run.
 */
namespace Engine.Database.Variables
{
    public interface IVariableSupport
    {
        Variables GetVariables();
    }
}
