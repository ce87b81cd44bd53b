/*
 * Course references; MAGNETIC is 0, so an unset course type reads as magnetic.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum CourseType : int {
        MAGNETIC = 0,
        TRUE = 1
    }
}
