/*
 * ResourceType is a bit-flag set whose lowest bit, 1, is unused. Values combine with |, for
 * example Money | Good = 4 + 128 = 132.
 */
namespace elmeria
{
    [System.Flags]
    public enum ResourceType
    {
        None = 0,
        Time = 1 << 1,
        Money = 1 << 2,
        Prop_A = 1 << 3,
        Prop_B = 1 << 4,
        Prop_C = 1 << 5,
        Prop_D = 1 << 6,
        Good = 1 << 7,
        KNOWLEDGE = 1 << 8,
        ATTACK = 1 << 9,
        EXP = 1 << 10,
        RANDOM_THING = 1 << 11,
        Product = 1 << 12,
        ENDING = 1 << 13,
        CHAP_TARGET = 1 << 14,
        RANDOM_THING_2 = 1 << 15
    }
}
