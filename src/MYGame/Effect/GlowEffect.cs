/*
 * Adds a glow pass to the camera it sits on. Start creates a blend material and a child camera
 * that renders only the GlowGroup layer, over black, into a reduced-size render texture.
 * OnRenderImage then passes the main image through that material, which samples the texture as
 * _GlowTex. OnDestroy releases the texture and destroys the material.
 */
using UnityEngine;
using MYGame.Effect;

namespace MYGame.Effect
{
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("MYGame/EffectGlowEffect")]
    public class GlowEffect : MonoBehaviour
    {
        public enum GlowQuality
        {
            High = 1,  //高质量模糊
            Half = 2,  //一半质量模糊
            Quater = 3,//四分之一质量模糊
        };

        private Camera glowCam;
        private GameObject glowObj;
        private Material blendMaterial;
        private RenderTexture glowBuffer;
        public GlowQuality glowQuality = GlowQuality.Half;

        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            CheckAndCreateShader();
            CreateGlowCamera();
        }

        // Update is called once per frame
        void Update()
        {

        }

        #region "Unity"
        void OnEnable()
        {

        }

        void OnDisable()
        {

        }
        #endregion

        void CheckAndCreateShader()
        {
            if (blendMaterial == null)
            {
                Shader shader = Shader.Find("ElsaFen/GlowBlend");
                blendMaterial = new Material(shader);
            }
        }

        void CreateGlowCamera()
        {
            glowObj = new GameObject("You should never see me, haha");
            glowObj.transform.SetParent(this.transform, false);
            glowObj.transform.localPosition = Vector3.zero;
            glowObj.transform.localRotation = Quaternion.identity;
            glowObj.transform.localScale = Vector3.one;

            // High, Half and Quater divide the screen size by 1, 2 and 4.
            int divisor = 1 << ((int)glowQuality - 1);
            // At Half quality on a 1920 by 1080 screen the divisor is 2, giving a 960 by 540
            // buffer with no depth buffer; the size is fixed when Start runs.
            glowBuffer = RenderTexture.GetTemporary(Screen.width / divisor, Screen.height / divisor, 0, RenderTextureFormat.Default);

            Camera glowCamera = glowObj.AddComponent<Camera>();
            // Copies the main camera's settings first, so the layer mask, clear settings and
            // target set after it override the copied values.
            glowCamera.CopyFrom(Camera.main);
            // Only objects on the GlowGroup layer reach the glow buffer; the black background
            // leaves the rest of it empty.
            glowCamera.cullingMask = 1 << LayerMask.NameToLayer("GlowGroup");
            glowCamera.clearFlags = CameraClearFlags.Color;
            glowCamera.backgroundColor = Color.black;
            glowCamera.targetTexture = glowBuffer;

            blendMaterial.SetTexture("_GlowTex", glowBuffer);
        }

        void OnDestroy()
        {
            if (glowBuffer != null)
                RenderTexture.ReleaseTemporary(glowBuffer);
            if (blendMaterial != null)
                Destroy(blendMaterial);
        }

        void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            Graphics.Blit(sourceTexture, destTexture, blendMaterial);
        }
    }
}
