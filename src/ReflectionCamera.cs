using UnityEngine;

public class ReflectionCamera : MonoBehaviour
{
    [SerializeField] private Camera _followCamera;
    [SerializeField] private Camera _thisCamera;
    [SerializeField] private float _lowestFPSAllowed;


    private const string REFLECTIONS_KEY = "reflections";


    public RenderTexture Texture;
    public float ground_y = 0.0f;        // height of our reflection plane

    public void Start()
    {
        _thisCamera.rect = new Rect(0, 0, 1f, (float)Screen.height / Screen.width);
        Shader.SetGlobalFloat("_screenAspect", (float)Screen.width / Screen.height);
    }

    // work out the reflection vector and position for the virtual camera
    public void Update()
    {
        float height_above_ground = _followCamera.transform.position.y - ground_y;
        transform.position = new Vector3(_followCamera.transform.position.x, _followCamera.transform.position.y - 2.0f * height_above_ground, _followCamera.transform.position.z);
        Vector3 camera_direction = _followCamera.transform.localToWorldMatrix.MultiplyVector(Vector3.forward);
        float d = (_followCamera.transform.position.y - ground_y) / camera_direction.y;
        Vector3 intersectionPoint1 = _followCamera.transform.position - d * camera_direction;
        if (d > 0)
        {
            intersectionPoint1 = _followCamera.transform.position + d * camera_direction;
            float height = intersectionPoint1.y - ground_y;
            intersectionPoint1.y -= 2.0f * height;
        }

        transform.LookAt(intersectionPoint1);
        _thisCamera.fieldOfView = _followCamera.fieldOfView;
    }

    // while we're rendering the scene for the virtual camera each frame, we need to invert the y value
    public void OnPreCull()
    {
        Camera camera = GetComponent<Camera>();
        camera.ResetWorldToCameraMatrix();
        camera.ResetProjectionMatrix();
        camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(1, -1, 1));
    }

    // invert culling and flag the reflection camera during rendering
    public void OnPreRender()
    {
        GL.invertCulling = true;
        Shader.SetGlobalInt("_reflectionCam", 1);
        Shader.SetGlobalInt("_guiCam", 0);
    }

    // Restore some things after rendering
    public void OnPostRender()
    {
        GL.invertCulling = false;
    }
}
