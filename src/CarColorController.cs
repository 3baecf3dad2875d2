/*
 * Tints a car's body and four wheels through per-object material copies, and can persist those
 * tints in PlayerPrefs under keys built from the GameObject's name. Awake and reloadColors both
 * grab the materials, build the keys and apply any saved colors. Pass a renamed object to
 * reloadColors so the keys match the new name. saveColors writes the current body and wheel colors
 * and reflections. saveCurrentColor and RestoreColor keep a separate in-memory snapshot, for
 * example to undo a preview. Wheel 1 stands for all four wheels when colors are read.
 */
using UnityEngine;

public class CarColorController : MonoBehaviour {

    public const string COLOR_SHADER_ARRT = "_Color";
    public const string REFLECTION_SHADER_ARRT = "_ReflectColor";

    [SerializeField]
    private MeshRenderer _carBody;
    [SerializeField]
    private MeshRenderer _wheel1;
    [SerializeField]
    private MeshRenderer _wheel2;
    [SerializeField]
    private MeshRenderer _wheel3;
    [SerializeField]
    private MeshRenderer _wheel4;

    /// <summary>
    /// Renderer.material returns a per-renderer copy, so these are owned here and destroyed in
    /// OnDestroy.
    /// </summary>
    private Material _bodyMat;
    private Material _wheel1Mat;
    private Material _wheel2Mat;
    private Material _wheel3Mat;
    private Material _wheel4Mat;
    /// <summary>
    /// Keys look like "&lt;name&gt;.bodyColor", and each colour channel adds a suffix, such as
    /// "Car1.bodyColor.R".
    /// </summary>
    string bodyColorKey;
    string diskColorKey;
    string bodyReflectionKey;
    string diskReflectionKey;
    string hasColorsKey;

    /// <summary>
    /// Stays null until saveCurrentColor runs, so that call must come before RestoreColor.
    /// </summary>
    CarColorStruct _curColor;

    public void saveCurrentColor(){
        // Only wheel 1 is read, on the basis that all wheels share one colour through
        // setWheelColor.
        _curColor = new CarColorStruct(getColor(_bodyMat),getColor(_wheel1Mat),getReflection(_bodyMat),getReflection(_wheel1Mat));
    }

    public void RestoreColor()
    {

        setColor(_bodyMat, _curColor.bodyColor);
        setColor(_wheel1Mat, _curColor.diskColor);
        setColor(_wheel2Mat, _curColor.diskColor);
        setColor(_wheel3Mat, _curColor.diskColor);
        setColor(_wheel4Mat, _curColor.diskColor);

        setReflection(_bodyMat, _curColor.bodyRefl);
        setReflection(_wheel1Mat, _curColor.diskRefl);
        setReflection(_wheel2Mat, _curColor.diskRefl);
        setReflection(_wheel3Mat, _curColor.diskRefl);
        setReflection(_wheel4Mat, _curColor.diskRefl);
    }

    /// <summary>
    /// Does the same as Awake, so keys and materials follow the object's current name.
    /// </summary>
    public void reloadColors(){
        _bodyMat = _carBody.material;
        _wheel1Mat = _wheel1.material;
        _wheel2Mat = _wheel2.material;
        _wheel3Mat = _wheel3.material;
        _wheel4Mat = _wheel4.material;
        bodyColorKey = name + ".bodyColor";
        diskColorKey = name + ".diskColor";
        bodyReflectionKey = name + ".bodyReflection";
        diskReflectionKey = name + ".diskReflection";
        hasColorsKey = name + ".hasColors";

        loadColors();
    }

    private void Awake()
    {
        _bodyMat = _carBody.material;
        _wheel1Mat = _wheel1.material;
        _wheel2Mat = _wheel2.material;
        _wheel3Mat = _wheel3.material;
        _wheel4Mat = _wheel4.material;
        bodyColorKey = name + ".bodyColor";
        diskColorKey = name + ".diskColor";
        bodyReflectionKey = name + ".bodyReflection";
        diskReflectionKey = name + ".diskReflection";
        hasColorsKey = name + ".hasColors";

        loadColors();
    }
    private void OnDestroy()
    {
        Destroy(_bodyMat);
        Destroy(_wheel1Mat);
        Destroy(_wheel2Mat);
        Destroy(_wheel3Mat);
        Destroy(_wheel4Mat);
    }

    public void setBodyColor(Color c)
    {
        setColor(_bodyMat, c);
    }
    public void setBodyReflection(Color c) {
        setReflection(_bodyMat, c);
    }

    public void setWheelColor(Color c)
    {
        setColor(_wheel1Mat, c);
        setColor(_wheel2Mat, c);
        setColor(_wheel3Mat, c);
        setColor(_wheel4Mat, c);
        }
    public void setWheelReflection(Color c){
        setReflection(_wheel1Mat, c);
        setReflection(_wheel2Mat, c);
        setReflection(_wheel3Mat, c);
        setReflection(_wheel4Mat, c);
    }

    private void setColor(Material m, Color c)
    {
        m.SetColor(COLOR_SHADER_ARRT, c);
    }

    private Color getColor(Material m)
    {
        return m.GetColor(COLOR_SHADER_ARRT);
    }
    private void setReflection(Material m, Color c) {
        m.SetColor(REFLECTION_SHADER_ARRT, c);
    }

    private Color getReflection(Material m)
    {
        return m.GetColor(REFLECTION_SHADER_ARRT);
    }

    public void saveColors()
    {
        saveColor(bodyColorKey, _bodyMat.GetColor(COLOR_SHADER_ARRT));
        saveColor(diskColorKey, _wheel1Mat.GetColor(COLOR_SHADER_ARRT));

        saveColor(bodyReflectionKey, _bodyMat.GetColor(REFLECTION_SHADER_ARRT));
        saveColor(diskReflectionKey, _wheel1Mat.GetColor(REFLECTION_SHADER_ARRT));
    }

    void loadColors()
    {
        // With no saved flag, the materials keep their prefab colors. Without this check, missing
        // keys would read as 0 and turn everything transparent black.
        if (!hasColors()) { return; }

        setBodyColor(getSavedColor(bodyColorKey));
        setWheelColor(getSavedColor(diskColorKey));

        setBodyReflection(getSavedColor(bodyReflectionKey));
        setWheelReflection(getSavedColor(diskReflectionKey));
    }

    void saveColor(string key, Color c)
    {
        PlayerPrefs.SetFloat(key + ".R", c.r);
        PlayerPrefs.SetFloat(key + ".G", c.g);
        PlayerPrefs.SetFloat(key + ".B", c.b);
        PlayerPrefs.SetFloat(key + ".A", c.a);

        // Setting the flag with each color marks the car as having saved data.
        PlayerPrefs.SetInt(hasColorsKey, 1);
    }

    Color getSavedColor(string key)
    {
        // GetFloat returns 0 for a missing key.
        float r = PlayerPrefs.GetFloat(key + ".R");
        float g = PlayerPrefs.GetFloat(key + ".G");
        float b = PlayerPrefs.GetFloat(key + ".B");
        float a = PlayerPrefs.GetFloat(key + ".A");
        return new Color(r, g, b, a);
    }
    bool hasColors()
    {
        return PlayerPrefs.HasKey(hasColorsKey);
    }
    /// <summary>
    /// A reference type, so the snapshot is a single object that later saveCurrentColor calls
    /// replace.
    /// </summary>
    class CarColorStruct {
        public Color bodyColor;
        public Color diskColor;
        public Color bodyRefl;
        public Color diskRefl;

        public CarColorStruct(Color bColor,Color dColor, Color bRefl,Color dRefl){
            bodyColor = bColor;
            diskColor = dColor;
            bodyRefl = bRefl;
            diskRefl = dRefl;
        }
    }

}
