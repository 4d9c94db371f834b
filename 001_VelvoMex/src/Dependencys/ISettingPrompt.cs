/*
 * Contract with a single Location method that takes no arguments and returns nothing.
 */
namespace VelvoMex.Dependencys
{
    public interface ISettingPrompt
    {
        void Location();
    }
}
