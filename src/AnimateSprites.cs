/*
 * Lays out a grid of prefab instances and animates their uniform scale as a 2D grid of damped
 * springs. A click, when there are no touches, and each touch set the cell under that point to
 * startSize + 2 with zero speed. FixedUpdate then applies the scales and advances every cell from
 * its four neighbours. Cells beyond the border read as startSize with zero speed, so the edges
 * stay anchored. All state is kept in parallel 2D arrays indexed [x, y] like transforms.
 */
using UnityEngine;

public class AnimateSprites : MonoBehaviour {
	public float startSize;
	public float springConstant;
	public GameObject prefab;

	public float dampening;
	public int instancesX;
	public int instancesY;

	private float[,] sizes;
	private float[,] speeds;

	private float[,] newSizes;
	private float[,] newSpeeds;

	private AudioSource source;


	Transform[,] transforms;
	void Awake () {
		source = GetComponent<AudioSource> ();
		Vector3 pos = transform.position;
		// Centres the grid on the origin: with instancesX 4 the parent sits at x -1.5, so children
		// at local x 0..3 land at -1.5..1.5.
		pos.x = -instancesX / 2f + 0.5f;
		pos.y = -instancesY / 2f + 0.5f;
		transform.position = pos;
		transforms = new Transform[instancesX, instancesY];
		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				transforms [i, j] = Instantiate (prefab, transform).transform;
				transforms [i, j].localPosition = new Vector2 (i, j);
			}
		}
		sizes = new float[instancesX,instancesY];
		newSizes = new float[instancesX,instancesY];

		speeds = new float[instancesX,instancesY];
		newSpeeds = new float[instancesX,instancesY];
		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				sizes [i, j] = startSize;
				speeds [i, j] = 0;
			}
		}
	}

	void FixedUpdate () {
		
		// The mouse is ignored while any touch exists, so touches are handled only by the loop
		// below.
		if (Input.GetMouseButton (0) && Input.touchCount <= 0) {
			int i = (int)(Mathf.Clamp01 (Input.mousePosition.x / Screen.width) * (sizes.GetLength(0) - 1));
			int j = (int)(Mathf.Clamp01 (Input.mousePosition.y / Screen.height) * (sizes.GetLength(1) - 1));
			sizes [i,j] = startSize + 2;
			speeds [i,j] = 0;

		}
		for (int p = 0; p < Input.touchCount; p++) {
			// Screen fractions map to cells by truncation: on a 10-column grid, a touch at half
			// the width gives 0.5 * 9 = 4.5, which is column 4.
			int i = (int)(Mathf.Clamp01 (Input.touches[p].position.x / Screen.width) * (sizes.GetLength(0) - 1));
			int j = (int)(Mathf.Clamp01 (Input.touches[p].position.y / Screen.height) * (sizes.GetLength(1) - 1));
			sizes [i,j] = startSize + 2;
			speeds [i,j] = 0;
		}

		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				// Scales are applied before the step, so each frame shows the previous step's
				// sizes plus this frame's pokes.
				transforms [i, j].localScale = Vector3.one * sizes [i, j];


			}
		}
		// The force is the sum of the four neighbour differences times springConstant. A cell at 1
		// with all neighbours at 1 stays still, while one neighbour at 3 adds 2 * springConstant *
		// deltaTime to its speed. Damping then subtracts speed * dampening * deltaTime.
		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				newSpeeds [i,j] = GetSpeedOf(i,j) + Time.deltaTime * (
					GetSizeOf (i - 1,j) - GetSizeOf (i,j) + (GetSizeOf (i + 1,j) - GetSizeOf (i,j)) + 
						(GetSizeOf (i , j -1) - GetSizeOf(i,j)) + (GetSizeOf (i , j + 1) - GetSizeOf (i,j))
				) * springConstant;
				newSpeeds [i,j] = newSpeeds [i,j] - GetSpeedOf (i,j) * dampening* Time.deltaTime;

			}
		}
		// Sizes advance with the new speeds, and results go to buffers so no cell reads a
		// neighbour that has already been updated this step.
		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				newSizes[i,j] = GetSizeOf (i,j) + Time.deltaTime * newSpeeds [i,j];
			}
		}
		for (int i = 0; i < instancesX; i++) {
			for (int j = 0; j < instancesY; j++) {
				sizes[i,j] =   newSizes[i,j];
				speeds [i,j] = newSpeeds[i,j];
			}
		}
	}
	/// <summary>
	/// Both axes are checked, so any out-of-range index counts as a resting neighbour.
	/// </summary>
	float GetSizeOf(int i, int j) {
		if (i >= sizes.GetLength(0))
			return startSize;
		if(i < 0)
			return startSize;
		if(j >= sizes.GetLength(1))
			return startSize;
		if(j < 0)
			return startSize;
		return sizes [i,j];
	}

	float GetSpeedOf(int i, int j) {
		if (i >= sizes.GetLength(0))
			return 0;
		if (i < 0)
			return 0;
		if(j >= sizes.GetLength(1))
			return 0;
		if(j < 0)
			return 0;
		return speeds [i,j];
	}
}
