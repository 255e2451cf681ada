/*
 * Animates a beam that grows along local x from the origin, built each frame from four procedural
 * meshes: two wavy, tapering strips that mirror each other and two flat quads. Start creates the
 * meshes and caches their renderers; Play enables the renderers and starts a sweep. Update
 * lengthens the beam, fades its alpha in and then out, rebuilds every mesh and moves the particle
 * emitter to the tip. When the length reaches Length, the sweep resets and then stops and hides,
 * unless TestMode is set, in which case it loops.
 */
using UnityEngine;

public class LightingEffect : MonoBehaviour
{
    public MeshFilter LeftBeam;
    public MeshFilter RightBeam;
    public MeshFilter MainBeam;
    public MeshFilter Back;
    public ParticleSystem Emmiter;

    /// <summary>
    /// Attenuation narrows the wave amplitude along the strips and AttenuationSize narrows their
    /// width; a value of 0 keeps that quantity constant.
    /// </summary>
    public float Attenuation;
    public float AttenuationSize;

    public float MaxAngle = 360;
    public float Length = 100;
    public float Witdh = 30;    
    public float Amp = 30;
    public float Speed = 50;

    public MeshRenderer Rnderer;
    
    /// <summary>
    /// Spacing along x between vertex pairs: _realLength / 64.
    /// </summary>
    private float dX;
    private float _realLength;
    private float _realAngle;
    private float _factor;
    private Vector2 _offset;
    private Vector2 _end;
    private Vector2 _mainBeamOffset;
    private Vector2 _mainBeamEnd;
    private Vector2 _backBeamOffset;
    private Vector2 _backBeamEnd;

    private float[] _distrotion;
    private Transform _emmiterTransform;
    private bool _isPlayed;
    private Renderer[] _renderers;
    private Color _currentColor;
    private Color _defaultColor;
    private float _colorSpeed;
    private float _addX;
    public bool TestMode;

    void Start ()
	{
        // This is 1/512; the offsets below are scaled by it and used as UV coordinates for the
        // four meshes.
        _factor = 0.001953125f;
	    _offset = new Vector2(61*_factor, 252*_factor);
	    _end = _offset + new Vector2(37, -37)*_factor;

        _mainBeamOffset = new Vector2(28, 256)*_factor;
        _mainBeamEnd = _mainBeamOffset + new Vector2(35, -40)*_factor;

        _backBeamOffset = new Vector2(0, 906)* _factor;
        _backBeamEnd = _backBeamOffset + new Vector2(13, -32) * _factor;

		_distrotion = new float[32];        
        RandomizeDistrotion();
	    // _realLength is still 0 here, so dX starts at 0.
	    dX = _realLength/64;

        LeftBeam.mesh = new Mesh();
	    RightBeam.mesh = new Mesh();
        MainBeam.mesh = new Mesh();
        Back.mesh = new Mesh();

	    _emmiterTransform = Emmiter.transform;

        _renderers = new Renderer[4];
	    _renderers[0] = LeftBeam.GetComponent<Renderer>();
		_renderers[1] = RightBeam.GetComponent<Renderer>();
		_renderers[2] = MainBeam.GetComponent<Renderer>();
		_renderers[3] = Back.GetComponent<Renderer>();

	    _defaultColor = new Color(1, 1, 1, 0);
        // Alpha rates scale with Speed/Length, the inverse of a sweep's duration of Length/Speed
        // seconds, so the fade keeps its shape whatever the sweep time.
        _colorSpeed = Speed/Length;
	    _currentColor = _defaultColor;
        if (!TestMode)
        {
            // Hidden until Play is called; TestMode instead starts playing at once.
            EnableRenderers(false);
        }
        else
        {
            _isPlayed = true;
        }
	}

    private void RandomizeDistrotion()
    {
        for (int i = 0; i < _distrotion.Length; i+= 2)
        {
            // Indices 0 and 1 stay 0, and each later pair shares one random value in ±Amp/4.
            if (i == 0) continue;
            float rand = Random.Range(-Amp / 4, Amp / 4);
			_distrotion[i] = rand;
			_distrotion[i + 1] = rand;
        }
    }

	// Update is called once per frame
    void Update()
    {
        if (_isPlayed)
        {
			// With Length 100 and Speed 50, a sweep lasts 2 s and _colorSpeed is 0.5. Alpha climbs
			// 1.5 per second until the length passes 66.7 (about 1.33 s), then drops 2.5 per
			// second.
			if(_realLength < Length)
			{
				_realLength += Time.deltaTime * Speed;
				// The wave phase grows twice as fast as the length.
				_realAngle += Time.deltaTime * Speed * 2;

				if(_realLength < (Length * 2 / 3))
				{
					_currentColor += new Color(0, 0, 0, Time.deltaTime * _colorSpeed * 3);
				}
				else
				{
					_currentColor -= new Color(0, 0, 0, Time.deltaTime * _colorSpeed * 5);
				}        
			} 
			else
			{
				// The frame that ends a sweep still rebuilds the meshes below, now at length 0.
				_realLength = 0;
				_realAngle = 0;
				RandomizeDistrotion();
				_currentColor = _defaultColor;
				_addX = 0;

                if (!TestMode)
                {
                    _isPlayed = false;
                    EnableRenderers(false);
                }
			}

            dX = _realLength / 64;

            RefreshBeam(LeftBeam.mesh, false);
            RefreshBeam(RightBeam.mesh, true);
            RefreshMainBeam(MainBeam.mesh);
            RefreshBackBeam(Back.mesh);

            // Keeps the particle emitter at the beam tip.
            _emmiterTransform.localPosition = new Vector3(_realLength, 0, 0);
        }
    }

    private void RefreshBeam(Mesh mesh, bool right)
    {
        // The 64 vertices form 32 cross-sections: even indices are the lower edge, and odd ones
        // are the upper edge at the same x.
        var vertices = new Vector3[64];
        var uv = new Vector2[vertices.Length];
        var colors = new Color[64];
        var lastVertex = vertices.Length - 2;

        // (32 - 1) * 6 = 186 indices, which is 62 triangles in a strip.
        int[] triangles = new int[(vertices.Length / 2 - 1) * 6];

        float startAngle = 90;
        if (right)
            startAngle = 270;

        for (int i = 0; i < vertices.Length; i++)
        {
            // Width tapers linearly from Witdh at i = 0. With AttenuationSize 1, vertex 63 is
            // Witdh/64; larger values reach 0 sooner, and the width is clamped there.
            var width = (Witdh * (vertices.Length - (float)(i * AttenuationSize)) / vertices.Length);
            if (width < 0)
                width = 0;

            if (i%2 == 0)
            {
                vertices[i] = new Vector3(i * dX + _addX, GetAmp(i + _addX, lastVertex, startAngle) - width / 2, 0);
                uv[i] = new Vector2(_offset.x, _end.y);
            }
            else
            {
                // The odd vertex uses i - 1, so it shares x and wave offset with its even partner.
                vertices[i] = new Vector3((i - 1) * dX + _addX, GetAmp(i - 1 + _addX, lastVertex, startAngle) + width / 2, 0);
                uv[i] = new Vector2(_end.x, _offset.y);
            }

            colors[i] = _currentColor;
        }

        for (int i = 0; i < triangles.Length; i+=3)
        {
            var j = i/3;

            // i runs 0, 3, 6, …, so i % 2 alternates from one triangle to the next. Triangle j
            // uses vertices j to j+2, and every other one is reversed to keep one winding across
            // the strip.
            if (i % 2 == 0)
            {
                triangles[i] = j;
                triangles[i + 1] = j + 1;
                triangles[i + 2] = j + 2;
            }
            else
            {
                triangles[i] = j + 2;
                triangles[i + 1] = j + 1;
                triangles[i + 2] = j;
            }
        }

        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.colors = colors;
    }

    private void RefreshMainBeam(Mesh mesh)
    {       
        var height = Amp;
        // Alpha is the current value at the origin end and half of it at the far end.
        var colors = new Color[]{_currentColor, _currentColor, new Color(1, 1, 1, _currentColor.a /2), new Color(1, 1, 1, _currentColor.a / 2)};
        var vertices = new Vector3[]{new Vector3(0, -height/2, 0), new Vector3(0, height /2, 0), 
            new Vector3(_realLength, -height/2, 0), new Vector3(_realLength, height / 2, 0)};
        var uv = new Vector2[]{
                                _mainBeamOffset, new Vector2(_mainBeamOffset.x, _mainBeamEnd.y), 
                                new Vector2(_mainBeamEnd.x, _mainBeamOffset.y), _mainBeamEnd};
        // Two triangles covering the quad from x = 0 to the current length.
        var triangles = new int[]{0, 1, 2, 3, 2, 1};

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.RecalculateNormals();   
    }

    private void RefreshBackBeam(Mesh mesh)
    {
        // The same quad as the main beam, but twice as tall.
        var height = Amp * 2;
        var colors = new Color[] { _currentColor, _currentColor, new Color(1, 1, 1, _currentColor.a / 2), new Color(1, 1, 1, _currentColor.a / 2) };
        var vertices = new Vector3[] { new Vector3(0, -height / 2, 0), new Vector3(0, height / 2, 0),
            new Vector3(_realLength, -height / 2, 0), new Vector3(_realLength, height / 2, 0)};
        var uv = new Vector2[] {
                                _backBeamOffset, new Vector2(_backBeamOffset.x, _backBeamEnd.y), 
                                new Vector2(_backBeamEnd.x, _backBeamOffset.y), _backBeamEnd};
        var triangles = new int[] { 0, 1, 2, 3, 2, 1 };

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.colors = colors;
        mesh.RecalculateNormals();              
    }

    /// <summary>
    /// segments is 62 (lastVertex), so the phase advances _realAngle/62 degrees per unit of i and
    /// spans about _realAngle degrees along the strip. A startAngle of 90 for the left beam and 270
    /// for the right gives opposite signs: at i = 0 the results are +Amp and -Amp. The amplitude
    /// tapers by (62 - i*Attenuation)/62, clamped at 0.
    /// </summary>
    private float GetAmp(float i, int segments, float startAngle)
    {
        var angle = _realAngle / segments;
        var width = (segments - (float)i * Attenuation) / segments;
        if (width < 0)
            width = 0;
        return Mathf.Sin(Mathf.Deg2Rad * (i * angle + startAngle)) * Amp * width;
    }

    /// <summary>
    /// Ignored while a sweep is running. Start must have run first, because this uses the renderers
    /// cached there. Length and angle are already 0, since a finished sweep resets them. Old meshes
    /// are destroyed before being replaced so they are not left behind.
    /// </summary>
    public void Play()
    {
        if (_isPlayed)
            return;

        _isPlayed = true;

        Destroy(LeftBeam.mesh);
        Destroy(RightBeam.mesh);
        Destroy(MainBeam.mesh);
        Destroy(Back.mesh);
        LeftBeam.mesh = new Mesh();
        RightBeam.mesh = new Mesh();
        MainBeam.mesh = new Mesh();
        Back.mesh = new Mesh();

        EnableRenderers(true);

        _currentColor = _defaultColor;
    }

    private void EnableRenderers(bool enabled)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = enabled;
        }
    }
}
