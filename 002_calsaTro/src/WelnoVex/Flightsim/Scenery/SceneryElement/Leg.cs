using System;
using System.Windows.Forms;
using System.ComponentModel;
using WelnoVex.Flightsim.Common;
using WelnoVex.Flightsim.Scenery.SceneryObject;
using WelnoVex.Flightsim.Scenery.SceneryFile;
using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Types;
using WelnoVex.General;

using Chilkat;


namespace WelnoVex.Flightsim.Scenery.SceneryElement{
  /// <summary>
  /// A scenery element for a single leg. Both load paths fill one shared set of fields, and Code
  /// reads from them. legType decides which of those fields count for a given leg.
  /// </summary>
  public class Leg : SceneryBase{
    Enumerations.LegType legType;
    Enumerations.AltitudeDescriptor altitudeDescriptor;
    Enumerations.TurnDirection turnDirection = Enumerations.TurnDirection.NOT_SET;
    /// <summary>
    /// Decides whether course is written as trueCourse or magneticCourse. The single course field
    /// holds the value either way.
    /// </summary>
    Enumerations.CourseType courseType;
    /// <summary>
    /// Decides whether the word at offset 32, or the XML distance/time attribute, fills distance or
    /// time. Only the one chosen is meaningful.
    /// </summary>
    Enumerations.LegBasis legBasis;
    bool flyOver;
    Enumerations.FixType fixType;
    float theta;
    FSIdent fixIdent=new FSIdent(false);
    /// <summary>
    /// The fix region, packed into the low 11 bits of the dword at offset 8 in the binary form.
    /// </summary>
    FSRegion region=new FSRegion();
    float course;
    FSAltitude altitude1=new FSAltitude();
    FSAltitude altitude2=new FSAltitude();
    FSIdent airportIdent = new FSIdent(false);
    /// <summary>
    /// Wraps a distance that has its own Bgl, Xml, Value and Format forms. Code writes Value
    /// together with Format.
    /// </summary>
    FSDistance rho = new FSDistance();
    /// <summary>
    /// Starts as NOT_SET, like turnDirection. A leg loaded from XML without a recommendedType
    /// attribute keeps this value.
    /// </summary>
    Enumerations.FixType recommendedType=Enumerations.FixType.NOT_SET;
    Types.FSIdent recommendedIdent = new FSIdent(false);
    Types.FSRegion recommendedRegion = new FSRegion();
    FSDistance distance=new FSDistance();
    float time;



    Flags flags=new Flags();


    /// <summary>
    /// Builds a leg from a binary record. offset is kept for the base class, and parent links this
    /// leg to its owning scenery object.
    /// </summary>
    public Leg(string objectName, Enumerations.SceneryObjectType thisType, byte[] rawdata, int offset, SceneryBase parent){
      this.parent=parent;
      this.offset=offset;
      constructor(objectName, thisType);
      // A record of one byte or less is not decoded, so every field keeps its initializer default.
      // Any longer record is read up to byte 43, so it needs at least 44 bytes.
      if(rawdata.Length>1) Decompile(rawdata);
      }
    public Leg(string objectName, Enumerations.SceneryObjectType thisType, Xml xmlNode, SceneryBase parent){
      this.parent=parent;
      constructor(objectName, thisType);
      // Runs after constructor so that type and the base setup are in place before the attributes
      // are applied.
      ReadXml(xmlNode);
      }
    void constructor(string objectName, Enumerations.SceneryObjectType thisType){
      type=thisType;
      Constructor(objectName);
      // Marks the element as handled by the BGLComp compiler.
      compiler=FSCompiler.BGLComp;
      }

    /// <summary>
    /// Serializes the leg as a single Leg XML element. The opening tag and the type attribute are
    /// shared by every leg. codeType then adds the attributes for the leg type and closes the
    /// element, so Output is complete only after that call.
    /// </summary>
    public override string Code(Enumerations.FSVersion compileVersion, FileType fileType) {
      XmlCode xmlcode=new XmlCode(false);
      xmlcode.OpenElement("Leg");
      // Base attributes are merged in only for SDE output. Other file types get the leg attributes
      // alone.
      if(fileType==FileType.SDE) xmlcode.Include(base.Code(compileVersion, fileType));
      // type is written first, so a reader can learn the leg type before it meets the attributes
      // that depend on it.
      xmlcode.Attribute("type", legType.ToString(), false);
      // Must run last, because every branch of codeType closes the element.
      codeType(xmlcode, legType);
      return xmlcode.Output;
      }
    /// <summary>
    /// Writes the attributes for one leg type and closes the element. Each case lists its own
    /// attributes in its own order, and the boolean passed with each attribute changes from case to
    /// case. Editing one case therefore leaves the others unchanged, and a new LegType value needs
    /// its own case, or it reaches the default and throws.
    /// </summary>
    void codeType(XmlCode code, Enumerations.LegType legType){
      switch(legType){
        // AF carries the fix, recommended navaid, theta, rho, course and both altitudes.
        case Enumerations.LegType.AF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), false);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          // courseType only picks the attribute name. For example, a course of 270 with TRUE is
          // written as trueCourse, and with any other value as magneticCourse. ReadXml reverses
          // this by setting TRUE only for trueCourse.
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          // The descriptor goes through convertAltitudeDescriptor, so PLUS and MINUS come out as
          // "+" and "-" and every other value keeps its enum name.
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // CA has no fix or navaid attributes, only turn direction, course and a single altitude.
        case Enumerations.LegType.CA:
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
          // Unlike the other cases, CA closes the element through the CloseElement overload that
          // takes altitude1's value and format, rather than adding altitude1 as an attribute
          // first.
          code.CloseElement("altitude1", altitude1.Value, altitude1.Format);
          break;
        case Enumerations.LegType.CD:
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.CF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.CI:
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.CR:
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.DF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // FA writes only altitude1. altitude2 is left out even when it holds a value.
        case Enumerations.LegType.FA:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.FC:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.FD:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // FM follows the FA pattern: fix, navaid, theta, rho and course, then a single altitude.
        case Enumerations.LegType.FM:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.CloseElement();
          break;
        // HA, HF and HM are the leg types here that write distance or time as chosen by legBasis,
        // not a fixed distance attribute. PI, TF and VD do the same.
        case Enumerations.LegType.HA:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          // Only one of the two is written. A leg with legBasis TIME and time 1.5 produces
          // time="1.5" and no distance attribute.
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, false);
            }
          else {
            code.Attribute("time", time, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, false);
          code.CloseElement();
          break;
        case Enumerations.LegType.HF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, false);
            }
          else {
            code.Attribute("time", time, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.HM:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, false);
            }
          else {
            code.Attribute("time", time, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.CloseElement();
          break;
        // IF writes no turn direction and no course, only the fix, navaid, theta, rho and both
        // altitudes.
        case Enumerations.LegType.IF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.PI:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("turnDirection", TurnDirection.ToString(), false);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("theta", theta, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, false);
            }
          else {
            code.Attribute("time", time, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, false);
          code.CloseElement();
          break;
        // RF writes theta but not rho, and always writes distance whatever legBasis holds.
        case Enumerations.LegType.RF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), false);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("distance", distance.Value, distance.Format, false);
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.TF:
          code.Attribute("fixType", fixType.ToString(), false);
          code.Attribute("fixRegion", region.ID, false);
          code.Attribute("fixIdent", fixIdent.ID, false);
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          code.Attribute("theta", theta, true);
          code.Attribute("rho", rho.Value, rho.Format, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, true);
            }
          else {
            code.Attribute("time", time, true);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // VA is the only case that passes true with the course attribute.
        case Enumerations.LegType.VA:
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, true);
            }
          else {
            code.Attribute("magneticCourse", course, true);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), false);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, false);
          code.CloseElement();
          break;
        case Enumerations.LegType.VD:
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          if(legBasis==Enumerations.LegBasis.DISTANCE){
            code.Attribute("distance", distance.Value, distance.Format, true);
            }
          else {
            code.Attribute("time", time, true);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        case Enumerations.LegType.VI:
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), true);
          code.Attribute("recommendedRegion", recommendedRegion.ID, true);
          code.Attribute("recommendedIdent", recommendedIdent.ID, true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // VM is the only case that passes true with the three fix attributes.
        case Enumerations.LegType.VM:
          code.Attribute("fixType", fixType.ToString(), true);
          code.Attribute("fixRegion", region.ID, true);
          code.Attribute("fixIdent", fixIdent.ID, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.CloseElement();
          break;
        // VR writes rho but not theta, the reverse of RF.
        case Enumerations.LegType.VR:
          code.Attribute("flyOver", flyOver, true);
          code.Attribute("turnDirection", TurnDirection.ToString(), true);
          code.Attribute("recommendedType", recommendedType.ToString(), false);
          code.Attribute("recommendedRegion", recommendedRegion.ID, false);
          code.Attribute("recommendedIdent", recommendedIdent.ID, false);
          code.Attribute("rho", rho.Value, rho.Format, false);
          if(courseType==Enumerations.CourseType.TRUE){
            code.Attribute("trueCourse", course, false);
            }
          else {
            code.Attribute("magneticCourse", course, false);
            }
          code.Attribute("altitudeDescriptor", convertAltitudeDescriptor(altitudeDescriptor), true);
          code.Attribute("altitude1", altitude1.Value, altitude1.Format, true);
          code.Attribute("altitude2", altitude2.Value, altitude2.Format, true);
          code.CloseElement();
          break;
        // UNKNOWN closes the element with only the type attribute, so any stored values are
        // dropped.
        case Enumerations.LegType.UNKNOWN:
          code.CloseElement();
          break;
        default:
          throw new Exception("Fix Type not recognized");
        }
      }
      /// <summary>
      /// Turns the descriptor into its XML text. MINUS becomes "-", PLUS becomes "+", and any other
      /// value becomes its enum name. The altitudeDescriptor case in ReadXml maps "+" and "-" back,
      /// so the values round-trip.
      /// </summary>
      string convertAltitudeDescriptor(Enumerations.AltitudeDescriptor descriptor){
        switch(descriptor){
          case Enumerations.AltitudeDescriptor.MINUS:
            return "-";
          case Enumerations.AltitudeDescriptor.PLUS:
            return "+";
          default:
            return descriptor.ToString();
          }
        }

    /// <summary>
    /// Adds nothing of its own and returns the base drawing unchanged.
    /// </summary>
    public override WelnoVex.Flightsim.Scenery.SceneryObject.ObjectDraw Draw() {
      return base.Draw();
      }

    /// <summary>
    /// Decodes a leg record of at least 44 bytes. The addOffset calls register the layout (name,
    /// byte offset, data type and, for packed fields, a bit range). The statements after them read
    /// the same positions directly into the fields. Changing a position means updating both the
    /// registration and the read.
    /// </summary>
    public override void Decompile(byte[] rawdata) {
      // Runs the base decoding before any leg field is read.
      base.Decompile(rawdata);
      // Registration only; these calls do not change any field. The byte offsets here match the
      // reads further down.
      addOffset("legType", 0, Enumerations.DataType.Byte);
      addOffset("altitudeDescriptor", 1, Enumerations.DataType.Byte);
      // Bits 0 and 1 of the word at offset 2 are registered as two separate entries. Together they
      // encode the turn direction decoded below.
      addOffset("turnLeft", 2, Enumerations.DataType.PackedWord, 0, 0);
      addOffset("turnRight", 2, Enumerations.DataType.PackedWord, 1, 1);
      addOffset("courseType", 2, Enumerations.DataType.PackedWord, 8, 8);
      addOffset("distanceTime", 2, Enumerations.DataType.PackedWord, 9, 9);
      addOffset("flyover", 2, Enumerations.DataType.PackedWord, 10, 10);
      // The dword at offset 4 is split into bits 0–4 for the fix type and bits 5–31 for the
      // identifier. Offsets 8 and 12 are split the same way.
      addOffset("fixType", 4, Enumerations.DataType.PackedDWord, 0, 4);
      addOffset("fixIdent", 4, Enumerations.DataType.PackedDWord, 5, 31);
      addOffset("fixRegion", 8, Enumerations.DataType.PackedDWord, 0, 10);
      addOffset("airportIcao", 8, Enumerations.DataType.PackedDWord, 11, 31);
      addOffset("recommendedType", 12, Enumerations.DataType.PackedDWord, 0, 4);
      addOffset("recommendedIdent", 12, Enumerations.DataType.PackedDWord, 5, 31);
      // Registered as a full dword, while the read below converts only the two bytes at offset 16
      // with ToInt16.
      addOffset("recommendedRegion", 16, Enumerations.DataType.DWord);
      addOffset("theta", 20, Enumerations.DataType.Float);
      addOffset("rho", 24, Enumerations.DataType.Float);
      addOffset("course", 28, Enumerations.DataType.Float);
      // One slot serves both meanings. Which field receives it depends on legBasis, decided from
      // the flags.
      addOffset("distance/Time", 32, Enumerations.DataType.Float);
      addOffset("altitude1", 36, Enumerations.DataType.Float);
      addOffset("altitude2", 40, Enumerations.DataType.Float);
     
      // A byte is cast straight to the enum, so a value with no matching member still becomes a
      // legType. That value then hits the default branch in codeType.
      legType=(Enumerations.LegType)rawdata[0];
      altitudeDescriptor=(Enumerations.AltitudeDescriptor)rawdata[1];
      // The display name joins the object type and the leg type, for example the type name
      // followed by " CF".
      name=type.ToString()+" "+legType.ToString();
      // The flag word holds turn direction in bits 0–1, course type in bit 8, distance/time basis
      // in bit 9 and fly-over in bit 10.
      UInt16 flags16=BitConverter.ToUInt16(rawdata, 2);
      bool b=flags.Get(flags16, 0);
      bool c=flags.Get(flags16, 1);
      // Bit 0 alone gives L and bit 1 alone gives R. Both together give E, and neither gives
      // NOT_SET. For example, a word with only bit 1 set decodes as R.
      if(b && !c) turnDirection=Enumerations.TurnDirection.L;
      else if((!b) && c) turnDirection=Enumerations.TurnDirection.R;
      else if(b && c) turnDirection=Enumerations.TurnDirection.E;
      else turnDirection=Enumerations.TurnDirection.NOT_SET;

      // A set bit 8 means TRUE. A clear bit means MAGNETIC, so a decoded leg never has any other
      // course type.
      if(flags.Get(flags16, 8)) courseType=Enumerations.CourseType.TRUE;
      else courseType=Enumerations.CourseType.MAGNETIC;
      // A set bit 9 means TIME. For example, a word with bits 1, 8 and 9 set decodes as a right
      // turn on a true course, timed, unless the next check overrides it.
      if(flags.Get(flags16, 9)) legBasis=Enumerations.LegBasis.TIME;
      else legBasis=Enumerations.LegBasis.DISTANCE;
      // CD, CF, CR, CI, FC, FD and RF legs are always treated as distance-based, whatever bit 9
      // says. The "-" appended to the name makes the lookup match one whole entry of the
      // dash-separated list, such as "CF-".
      if(General.Common.ContainsString("CD-CF-CR-CI-FC-FD-RF-", legType.ToString()+"-")) {
        legBasis=Enumerations.LegBasis.DISTANCE;
        }
      // Bit 10 alone sets the fly-over flag.
      flyOver=flags.Get(flags16, 10);
      // The same dword is converted twice, once for each bit range. Both the fix type and fixIdent
      // come from the four bytes at offset 4.
      fixType=(Enumerations.FixType)BitMath.Unpack(BitConverter.ToInt32(rawdata, 4), 0, 4);
      fixIdent.Bgl=BitMath.Unpack(BitConverter.ToInt32(rawdata, 4), 5, 31);
      // The region uses bits 0–10 of the dword at offset 8, and the upper 21 bits belong to the
      // airport identifier.
      region.Bgl=(int)BitMath.Unpack(BitConverter.ToUInt32(rawdata, 8), 0, 10);
      airportIdent.Bgl=BitMath.Unpack(BitConverter.ToUInt32(rawdata, 8), 11, 31);
      recommendedType=(Enumerations.FixType)BitMath.Unpack(BitConverter.ToInt32(rawdata, 12), 0, 4);
      recommendedIdent.Bgl=BitMath.Unpack(BitConverter.ToInt32(rawdata, 12), 5, 31);
      // Only the lower two bytes of the dword at offset 16 are used for the recommended region.
      recommendedRegion.Bgl=BitConverter.ToInt16(rawdata, 16);
      theta=BitConverter.ToSingle(rawdata, 20);
      rho.Bgl=BitConverter.ToSingle(rawdata, 24);
      course=BitConverter.ToSingle(rawdata, 28);
      // The value at offset 32 fills one field and the other is zeroed, so a stale value from an
      // earlier load cannot remain alongside it.
      if(legBasis==Enumerations.LegBasis.DISTANCE){
        distance.Bgl=BitConverter.ToSingle(rawdata, 32);
        time=0;
        }
      else{
        time=BitConverter.ToSingle(rawdata, 32);
        distance.Bgl=0;
        }
      // Altitudes are stored in the record as meters and pass through the Meters setter. The
      // Altitude1 and Altitude2 properties expose them through Value.
      altitude1.Meters=BitConverter.ToSingle(rawdata, 36);
      altitude2.Meters=BitConverter.ToSingle(rawdata, 40);
      }
    /// <summary>
    /// Applies every attribute of the XML node to the fields. Attributes may come in any order. An
    /// attribute that is missing leaves its field at the initializer default or at the value set by
    /// an earlier attribute.
    /// </summary>
    public override void ReadXml(Xml data) {
      base.ReadXml(data);
      // Loops over xmlNode rather than the data parameter, so it depends on base.ReadXml having
      // prepared that node first.
      int count=xmlNode.NumAttributes;
      for(int i=0; i<count; i++) {
        string attrib=xmlNode.GetAttributeName(i);
        // Attributes whose names begin with "sde" belong to the base element, so the leg parsing
        // skips them.
        if(attrib.Substring(0,3)=="sde") continue;
        string value=xmlNode.GetAttributeValue(i);
        // Each name must match exactly. Enum.Parse is case-sensitive by default and throws on an
        // unrecognized name, so an invalid type or fixType value stops the load.
        switch(attrib) {
          case "type":
            legType=(Enumerations.LegType)Enum.Parse(typeof(Enumerations.LegType), value);
            break;
          case "fixType":
            fixType=(Enumerations.FixType)Enum.Parse(typeof(Enumerations.FixType), value);
            break;
          case "fixRegion":
            region.ID=value;
            break;
          case "fixIdent":
            fixIdent.ID=value;
            break;
          case "flyOver":
            // Only "TRUE" or "YES", in any letter case, give true. Any other text, such as "1",
            // gives false.
            if(!(value.ToUpper()=="TRUE" || value.ToUpper()=="YES")) flyOver=false; else flyOver=true;
            break;
          case "turnDirection":
            turnDirection=(Enumerations.TurnDirection)Enum.Parse(typeof(Enumerations.TurnDirection), value);
            break;
          case "recommendedType":
            recommendedType=(Enumerations.FixType)Enum.Parse(typeof(Enumerations.FixType), value);
            break;
          case "recommendedRegion":
            recommendedRegion.ID=value;
            break;
          case "recommendedIdent":
            recommendedIdent.ID=value;
            break;
          case "theta":
            // Numbers are parsed with the invariant culture, so "12.5" reads the same whatever the
            // machine's regional settings.
            theta=float.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
            break;
          case "rho":
            rho.Xml=value;
            break;
          // trueCourse is the only attribute that changes courseType, setting it to TRUE.
          case "trueCourse":
            course=float.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
            courseType=Enumerations.CourseType.TRUE;
            break;
          // A magneticCourse attribute changes only course. courseType keeps whatever value it
          // had, so the attribute does not switch a leg back from TRUE.
          case "magneticCourse":
            course=float.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
            break;
          case "distance":
            distance.Xml=value;
            break;
          // A time attribute switches legBasis to TIME. A distance attribute sets only the
          // distance and leaves legBasis unchanged.
          case "time":
            time=float.Parse(value, System.Globalization.NumberFormatInfo.InvariantInfo);
            legBasis=Enumerations.LegBasis.TIME;
            break;
          case "altitudeDescriptor":
            // Reverses convertAltitudeDescriptor. "+" and "-" become PLUS and MINUS, and any other
            // text must already be an enum name.
            switch(value) {
              case "+":
                value="PLUS";
                break;
              case "-":
                value="MINUS";
                break;
              default:
                break;
              }
            altitudeDescriptor=(Enumerations.AltitudeDescriptor)Enum.Parse(typeof(Enumerations.AltitudeDescriptor), value);
            break;
          case "altitude1":
            altitude1.Xml=value;
            break;
          case "altitude2":
            altitude2.Xml=value;
            break;
          // Any attribute not listed above and not starting with "sde" stops the load with this
          // exception.
          default:
            throw new Exception("Unknown attribute "+attrib+" found");
          }
        }
      }



    #region "Public Properties"
    [System.ComponentModel.Category("Description")]
    public float Course {
      get { return course; }
      set { course=value;}
      }
    [System.ComponentModel.Category("Description")]
    public float Theta {
      get { return theta; }
      set { theta=value; }
      }
    /// <summary>
    /// Exposes the wrapped rho through its Value. Reading or writing the Format that Code also uses
    /// is not possible here.
    /// </summary>
    [System.ComponentModel.Category("Description")]
    public double Rho {
      get { return rho.Value; }
      set { rho.Value=value; }
      }
    /// <summary>
    /// Setting Distance does not change legBasis. Code writes distance only for leg types that
    /// always write it, or when legBasis is DISTANCE.
    /// </summary>
    [System.ComponentModel.Category("Description")]
    public double Distance {
      get { return distance.Value; }
      set { distance.Value=value; }
      }
    [System.ComponentModel.Category("Description")]
    public float Time {
      get { return time; }
      set { time=value; }
      }
    [System.ComponentModel.Category("Description")]
    public double Altitude1 {
      get { return altitude1.Value; }
      set { altitude1.Value=value; }
      }
    [System.ComponentModel.Category("Description")]
    public double Altitude2 {
      get { return altitude2.Value; }
      set { altitude2.Value=value; }
      }
    /// <summary>
    /// Changes only which attribute name Code uses for course. The course number itself stays the
    /// same.
    /// </summary>
    [System.ComponentModel.Category("Description")]
    public Enumerations.CourseType CourseType {
      get { return courseType; }
      set { courseType=value; }
      }
    [System.ComponentModel.Category("Description")]
    public Enumerations.LegBasis LegBasis {
      get { return legBasis; }
      set { legBasis=value; }
      }
    [System.ComponentModel.Category("Description")]
    public bool FlyOver {
      get { return flyOver; }
      set { flyOver=value; }
      }
    [System.ComponentModel.Category("Description")]
    public Enumerations.FixType FixType {
      get { return fixType; }
      set { fixType=value; }
      }
    [System.ComponentModel.Category("Description")]
    public string FixIdent {
      get { return fixIdent.ID; }
      set { fixIdent.ID=value; }
      }
    [System.ComponentModel.Category("Location")]
    public string Region {
      get { return region.ID; }
      set { region.ID=value; }
      }
    [System.ComponentModel.Category("Location")]
    public string AirportIdent {
      get { return airportIdent.ID; }
      }
    [System.ComponentModel.Category("Description")]
    public Enumerations.FixType RecommendedType {
      get { return recommendedType; }
      set { recommendedType=value; }
      }
    [System.ComponentModel.Category("Description")]
    public string RecommendedIdent {
      get { return recommendedIdent.ID; }
      set { recommendedIdent.ID=value; }
      }
    [System.ComponentModel.Category("Location")]
    public string RecommendedRegion {
      get { return recommendedRegion.ID; }
      set { recommendedRegion.ID=value; }
      }
    [System.ComponentModel.Category("Description")]
    public Enumerations.LegType LegType {
      get { return legType; }
      set { legType=value;}
      }
    [System.ComponentModel.Category("Description")]
    public Enumerations.AltitudeDescriptor AltitudeDescriptor {
      get { return altitudeDescriptor; }
      set { altitudeDescriptor=value; }
      }
    /// <summary>
    /// This is the property codeType reads when writing turnDirection.
    /// </summary>
    [System.ComponentModel.Category("Description")]
    public Enumerations.TurnDirection TurnDirection {
      get { return turnDirection; }
      set { turnDirection=value; }
      }
    #endregion


    }
  }
