/*
 * Shakes a camera by swinging its local position back and forth around a saved rest position.
 * SetCamera must run first, since it stores the camera and the rest position. Shake starts a run
 * unless one is active, and Update steps it on real time, so the shake ignores Time.timeScale.
 */
using UnityEngine;


namespace LuaFramework
{
	public class ShakeCamera : MonoBehaviour {

	private float shakeTime;
	public Camera mCamera;
	public bool isshakeCamera ;
	private Vector3 mSourcePos ;
	private float  mDeltaTime = 0.0f;
	private float fps = 30;
	private float frameTime = 0.01f;
	private float shakeDelta = 0.1f;
	private float dir = 1.0f;
	private int nCount = 3;
	private float mShakeStrong = 1.0f;

	public void SetCamera(GameObject camera){
		mCamera = camera.GetComponent<Camera>();
		mSourcePos = mCamera.transform.localPosition;
	}

	public void Shake(int count,float strong){

		if(isshakeCamera)
			return ;

		shakeTime = 100;
		frameTime = 0.01f;
		nCount = count;
		mShakeStrong = strong;
		isshakeCamera = true;
		mDeltaTime = Time.realtimeSinceStartup;

	}

	// Update is called once per frame
	void Update ()
	{
		if (isshakeCamera )
		{
			// Turns the stored timestamp into elapsed real seconds; it becomes a timestamp again
			// at the end of the block.
			mDeltaTime = Time.realtimeSinceStartup - mDeltaTime;
			if(shakeTime > 0.0f && nCount > 0)
			{
				shakeTime -= mDeltaTime;
				frameTime+= mDeltaTime;
				if(frameTime > 1.0/fps )
				{
					nCount -= 1;
					frameTime = 0.0f;
					dir *= -1.0f;
					Vector3 vShake;
					// With strong 2, each axis moves by ±0.2.
					vShake.x = mSourcePos.x + shakeDelta*(mShakeStrong)*dir;
					vShake.y = mSourcePos.y + shakeDelta*(mShakeStrong)*dir;
					vShake.z = mSourcePos.z + shakeDelta*(mShakeStrong)*dir;
					mCamera.transform.localPosition = vShake;
				}
			}else{
				//--后一定复位摄像机
				mCamera.transform.localPosition = mSourcePos;
				isshakeCamera = false;
				
			}
			mDeltaTime = Time.realtimeSinceStartup;
		}
	}

}


}
