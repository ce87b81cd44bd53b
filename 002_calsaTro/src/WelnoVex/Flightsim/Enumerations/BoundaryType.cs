/*
 * Boundary classifications run from NONE at 0 to TRAINING at 23 with no gaps. Any int in that
 * range casts to a named member, and NONE is the default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum BoundaryType : int {
        NONE = 0,
        CENTER = 1,
        CLASS_A = 2,
        CLASS_B = 3,
        CLASS_C = 4,
        CLASS_D = 5,
        CLASS_E = 6,
        CLASS_F = 7,
        CLASS_G = 8,
        TOWER = 9,
        CLEARANCE = 10,
        GROUND = 11,
        DEPARTURE = 12,
        APPROACH = 13,
        MOA = 14,
        RESTRICTED = 15,
        PROHIBITED = 16,
        WARNING = 17,
        ALERT = 18,
        DANGER = 19,
        NATIONAL_PARK = 20,
        MODEC =21,
        RADAR = 22,
        TRAINING = 23
    }
}
