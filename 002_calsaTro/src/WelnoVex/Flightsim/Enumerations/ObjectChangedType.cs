/*
 * Object change stages 0 to 4 in the order Created, Changing, Changed, Deleting, Deleted.
 */
namespace WelnoVex.Flightsim.Enumerations {
    public enum ObjectChangedType : int {
        Created = 0,
        Changing = 1,
        Changed = 2,
        Deleting = 3,
        Deleted = 4
    }
}
