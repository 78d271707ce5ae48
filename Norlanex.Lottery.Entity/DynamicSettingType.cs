/*
 * Enumerates two kinds of dynamic setting, with integer codes zero and one.
 */
namespace Norlanex.Lottery.Entity
{
    public enum DynamicSettingType
    {
        ClientArgs = 0,
        ControlArgs = 1
    }
}
