/*
 * Five-state answer. YES is 0, so default(YesNo) is YES rather than UNKNOWN, and TRUE and FALSE
 * are separate values from YES and NO.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum YesNo : int {
        YES = 0,
        NO = 1,
        TRUE = 2,
        FALSE = 3,
        UNKNOWN = 4
    }
}
