/*
 * Moves one fish inside a trigger collider using a five-state machine that Update advances every
 * frame. The fish swims toward random points in the box, sometimes slows to a stop and idles for a
 * random time, then picks a new point. MoveToTarget, called from outside, overrides this: the fish
 * heads to a feed point, circles it for ten seconds, then goes back to roaming. Start finds the
 * area and delays placement by 0.1 s, and LateUpdate pushes the fish back inside after each
 * frame's movement. Random points need the area to be a BoxCollider; with any other collider they
 * fall back to the fish's current position.
 */
using UnityEngine;

[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
public class AquariumFish : MonoBehaviour
{
    /// <summary>
    /// Swimming, Decelerating and Idle form the roaming cycle. GoingToFeed and Feeding are entered
    /// only through MoveToTarget.
    /// </summary>
    private enum FishState { Swimming, Decelerating, Idle, GoingToFeed, Feeding }
    private FishState currentState = FishState.Swimming;

    [Header("Área do Aquário")]
    public Collider swimArea;

    [Header("Configurações de Nado")]
    public float swimSpeed = 1f;
    public float turnSpeed = 2f;
    /// <summary>
    /// The largest up or down tilt of the heading away from horizontal, in degrees. MoveAndRotate
    /// converts it to radians for RotateTowards.
    /// </summary>
    [Range(0, 90)]
    public float maxPitchAngle = 45f;

    /// <summary>
    /// Speed lost per second while decelerating. With swimSpeed 1 and this at 2, the fish reaches
    /// zero in 0.5 s.
    /// </summary>
    public float decelerationSpeed = 2f;
    /// <summary>
    /// The distance to destination below which the fish counts as having arrived.
    /// </summary>
    public float stoppingDistance = 0.5f;

    [Header("Comportamento de Parada")]
    [Range(0f, 1f)]
    public float chanceToStop = 0.2f;
    public float minIdleTime = 2f;
    public float maxIdleTime = 6f;

    /// <summary>
    /// A world-space target, set only through GetRandomPositionInsideCollider.
    /// </summary>
    private Vector3 destination;
    private float idleTimer;
    /// <summary>
    /// The speed actually applied each frame. Deceleration lowers it, and StartSwimming and
    /// MoveToTarget reset it to swimSpeed.
    /// </summary>
    private float currentSpeed;

    // ======== Comer ========
    public bool debugLogs = false;                 // ative para ver logs
    private bool isFeeding = false;     // Indica se o peixe está comendo
    private Vector3 feedingCenter;      // PONTO de comida (w)
    /// <summary>
    /// The number of seconds spent circling the food before the fish resumes swimming.
    /// </summary>
    private const float feedingDuration = 10f;
    private float feedingTimer = 0f;
    /// <summary>
    /// The four orbit values are randomised each time the fish reaches the feed point, so fish in
    /// one tank circle differently.
    /// </summary>
    private float orbitRadius;
    private float orbitAngle;
    private float orbitSpeed;
    private float orbitHeightOffset;
    // =======================

    void Start()
    {
        // Se não tiver swimArea, busca em qualquer pai
        if (swimArea == null)
        {
            // Climbs one parent at a time and searches that parent's whole subtree, inactive
            // objects included, until a match is found.
            Transform current = transform.parent;
            while (current != null && swimArea == null)
            {
                var colliders = current.GetComponentsInChildren<Collider>(true);
                foreach (var col in colliders)
                {
                    // A collider only matches if it is a trigger and its name contains
                    // "colliderarea" in any letter case. The first match wins.
                    if (col != null && col.isTrigger && col.name.ToLower().Contains("colliderarea"))
                    {
                        swimArea = col;
                        break;
                    }
                }
                current = current.parent;
            }

            if (swimArea == null)
            {
                Debug.LogError($"[Fish] {name}: swimArea não encontrada!", this);
                // Disabling the component stops Update and LateUpdate, and the return skips
                // scheduling InicializarPeixe.
                enabled = false;
                return;
            }
        }

        // Placement waits 0.1 s instead of happening inside Start.
        Invoke(nameof(InicializarPeixe), 0.1f);
    }

    void InicializarPeixe()
    {
        // Teleports the fish to a random point in the box. If swimArea is not a BoxCollider, the
        // position does not change.
        transform.position = GetRandomPositionInsideCollider(swimArea as BoxCollider);
        currentSpeed = swimSpeed;
        StartSwimming();
    }

    void Update()
    {
        // Guards against the area being destroyed after Start.
        if (swimArea == null) return;

        switch (currentState)
        {
            case FishState.Swimming:
                UpdateSwimmingState();
                break;
            case FishState.Decelerating:
                UpdateDeceleratingState();
                break;
            case FishState.Idle:
                UpdateIdleState();
                break;
            case FishState.GoingToFeed:
                UpdateGoingToFeed();
                break;
            case FishState.Feeding:
                UpdateFeeding();
                break;
        }
    }

    void LateUpdate()
    {
        if (swimArea == null) return;

        // ClosestPoint returns the position unchanged when it lies inside the collider, so any
        // difference means this frame's movement left the area. Snapping back and choosing a new
        // destination keeps the fish in. This also runs while feeding, where it only changes
        // destination, which the feeding states do not read.
        Vector3 closest = swimArea.ClosestPoint(transform.position);
        if (closest != transform.position)
        {
            transform.position = closest;
            SetNewDestination();
        }
    }

    void UpdateSwimmingState()
    {
        // The fish has arrived, so it either stops or picks another point.
        if (Vector3.Distance(transform.position, destination) < stoppingDistance)
        {
            if (Random.value < chanceToStop)
                StartDecelerating();
            else
                SetNewDestination();
        }
        else
        {
            MoveAndRotate();
        }
    }

    void UpdateDeceleratingState()
    {
        // MoveTowards never overshoots zero. For example, at speed 1 and deceleration 2 with 60
        // fps, each frame subtracts about 0.033, so zero is reached after about 30 frames.
        currentSpeed = Mathf.MoveTowards(currentSpeed, 0f, decelerationSpeed * Time.deltaTime);
        // Because MoveTowards clamps at zero, this becomes true exactly when the speed reaches
        // zero.
        if (currentSpeed <= 0f)
        {
            StartIdling();
        }
        else
        {
            MoveAndRotate();
        }
    }

    void UpdateIdleState()
    {
        // Counts down the random time chosen in StartIdling. No movement or rotation happens while
        // idling.
        idleTimer -= Time.deltaTime;
        if (idleTimer <= 0f)
            StartSwimming();
    }

    void MoveAndRotate()
    {
        // Direção de deslocamento
        Vector3 nextPosition = transform.position + transform.forward * currentSpeed * Time.deltaTime;
        Vector3 closest = swimArea.ClosestPoint(nextPosition);
        if (closest != nextPosition)
        {
            destination = GetRandomPositionInsideCollider(swimArea as BoxCollider);
        }

        Vector3 dirToDestination = (destination - transform.position).normalized;
        // This is the horizontal part of the direction to the target. When the target is straight
        // above or below, it normalises to zero and the current forward is used instead.
        Vector3 tangentDirection = new Vector3(dirToDestination.x, 0f, dirToDestination.z).normalized;

        if (tangentDirection == Vector3.zero)
            tangentDirection = transform.forward;

        // Tilts the horizontal heading toward the true direction by at most maxPitchAngle. With a
        // limit of 45°, a target 30° above is aimed at directly, while a target 80° above gets a
        // 45° climb. The magnitude argument has no effect because both vectors are unit length.
        Vector3 clampedForward = Vector3.RotateTowards(
            tangentDirection,
            dirToDestination,
            maxPitchAngle * Mathf.Deg2Rad,
            1f
        );

        Quaternion finalRotation = Quaternion.LookRotation(clampedForward);
        // The Slerp factor turnSpeed·deltaTime closes a fraction of the remaining angle each
        // frame, about 3% at 2 and 60 fps. Turning therefore eases out rather than snapping.
        transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, turnSpeed * Time.deltaTime);
        // Movement follows the updated forward and not the direct line to the target, which makes
        // the path curve.
        transform.position += transform.forward * currentSpeed * Time.deltaTime;
    }

    void StartSwimming()
    {
        currentState = FishState.Swimming;
        // Restores full speed after a stop, since deceleration left it at zero.
        currentSpeed = swimSpeed;
        SetNewDestination();   // destino aleatório normal quando sem comida
    }

    void StartDecelerating() => currentState = FishState.Decelerating;

    void StartIdling()
    {
        currentState = FishState.Idle;
        // Random.Range with floats can return either bound, so the idle time falls anywhere from
        // minIdleTime to maxIdleTime.
        idleTimer = Random.Range(minIdleTime, maxIdleTime);
    }

    // ---- Destino aleatório normal (nado) ----
    void SetNewDestination()
    {
        destination = GetRandomPositionInsideCollider(swimArea as BoxCollider);
    }

    /// <summary>
    /// size times 0.5 gives the box's half-extents, so the local sample covers the whole box.
    /// Adding center and calling TransformPoint then apply the collider's offset, rotation, scale
    /// and position. For example, size (4,2,4) with center (0,1,0) gives local x in −2..2 and y in
    /// 0..2.
    /// </summary>
    Vector3 GetRandomPositionInsideCollider(BoxCollider box)
    {
        // Without a BoxCollider no sample is possible, so the current position is returned.
        if (box == null) return transform.position;

        // Define faixa percentual para cada eixo (0.0 a 1.0)
        float xRange = 0.5f;
        float yRange = 0.5f;
        float zRange = 0.5f;

        Vector3 randomLocal = new Vector3(
            Random.Range(-box.size.x * xRange, box.size.x * xRange),
            Random.Range(-box.size.y * yRange, box.size.y * yRange),
            Random.Range(-box.size.z * zRange, box.size.z * zRange)
        );

        // Adiciona o offset do centro do collider
        randomLocal += box.center;

        return box.transform.TransformPoint(randomLocal);
    }

    // ======== IMPLEMENTAÇÃO DA ALIMENTAÇÃO ========

    public void MoveToTarget(Vector3 target)
    {
        // Clamps the food point into the swim area so the fish can reach it without LateUpdate
        // pushing it back.
        if (swimArea != null)
        {
            target = swimArea.ClosestPoint(target);
        }

        feedingCenter = target;
        // This overrides whatever state the fish is in, including Idle and Decelerating.
        currentState = FishState.GoingToFeed;
        isFeeding = true;                 // Ativa o efeito de comer
        // Needed because a fish that was stopping or idle may have a speed of zero.
        currentSpeed = swimSpeed;         // garante velocidade boa
        if (debugLogs) Debug.Log($"[Fish:{name}] indo comer em {feedingCenter}");
    }

    void UpdateGoingToFeed()
    {
        Vector3 toCenter = feedingCenter - transform.position;
        float d = toCenter.magnitude;

        // Within 0.2 units the fish counts as arrived. On the way there it steers straight at the
        // point with no pitch limit.
        if (d > 0.2f)
        {
            toCenter.Normalize();
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(toCenter), turnSpeed * Time.deltaTime);
            transform.position += transform.forward * currentSpeed * Time.deltaTime;
        }
        else
        {
            // começa orbitar
            orbitRadius = Random.Range(0.25f, 0.4f);
            orbitAngle = Random.Range(0f, 360f);
            orbitSpeed = Random.Range(45f, 60f);
            orbitHeightOffset = Random.Range(-0.1f, 0.15f);
            feedingTimer = feedingDuration;
            currentState = FishState.Feeding;
        }
    }

    void UpdateFeeding()
    {
        feedingTimer -= Time.deltaTime;

        // The angle grows in degrees per second. At 45°/s over the 10 s feed, the fish completes
        // 450°, or 1.25 turns.
        orbitAngle += orbitSpeed * Time.deltaTime;
        float rad = orbitAngle * Mathf.Deg2Rad;

        // This is a point on a horizontal circle of orbitRadius around the food, raised or lowered
        // by orbitHeightOffset.
        Vector3 offset = new Vector3(Mathf.Cos(rad), 0f, Mathf.Sin(rad)) * orbitRadius;
        Vector3 targetPos = feedingCenter + offset;
        targetPos.y += orbitHeightOffset;

        Vector3 moveDir = (targetPos - transform.position).normalized;
        // The fish moves toward the moving circle point at currentSpeed, so it chases the circle
        // rather than sitting exactly on it.
        transform.position += moveDir * currentSpeed * Time.deltaTime;

        // The derivative of the cos/sin offset, so the fish faces along its direction of travel
        // around the circle.
        Vector3 tangent = new Vector3(-Mathf.Sin(rad), 0f, Mathf.Cos(rad));
        Quaternion look = Quaternion.LookRotation(tangent.normalized, Vector3.up);
        transform.rotation = Quaternion.Slerp(transform.rotation, look, turnSpeed * Time.deltaTime);

        // Feeding ends here, and the fish resumes normal swimming toward a random destination.
        if (feedingTimer <= 0f)
        {
            isFeeding = false;            // Desativa o efeito de comer
            currentState = FishState.Swimming;
            SetNewDestination();          // volta a vagar normalmente
        }
    }
}
