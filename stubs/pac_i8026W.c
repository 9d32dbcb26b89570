/*
 * Stand-in for the i8026W native driver pac_i8026W_UWP_x64.dll, and for the card behind it.
 * It is not the real driver: it simulates, in memory, one i8026W card in each of slots 0 to 7,
 * so that pac8026WNet can run where neither the card nor its driver can be had.
 *
 * The simulated card: 3 DO channels wired back to the 3 DI channels; 2 AO channels wired to
 * AI channels 0 and 1, AI 2 to 15 at 0 V; gain codes 0 to 3 for +/-10, +/-5, +/-2.5 and
 * +/-1.25 V, a hex value being the signed 16-bit count in which 32767 is that gain's positive
 * full scale; ideal calibration; a byte-wide register space.
 * A slot, channel or gain out of range makes a status call return an error and a void call do
 * nothing.
 *
 * Build: gcc -shared -fPIC -o pac_i8026W_UWP_x64.dll pac_i8026W.c
 */
#include <string.h>

#define SLOTS 8
#define DO_CHANNELS 3
#define AO_CHANNELS 2
#define AI_CHANNELS 16
#define GAINS 4
#define REGISTERS 256
#define FULL_SCALE 32767

#define LIB_VERSION 0x0100
#define FIRMWARE_VERSION 0x0200
#define CAL_GAIN_NOMINAL 32768 /* 1.0 in units of 1/32768 */
#define CAL_OFFSET_NOMINAL 0

#define ERR_SLOT -1
#define ERR_CHANNEL -2
#define ERR_GAIN -3

typedef struct {
    short doVal;
    float ao[AO_CHANNELS];
    short aoGain[AO_CHANNELS];
    unsigned char reg[REGISTERS];
} Card;

static Card cards[SLOTS];
static const float ranges[GAINS] = { 10.0f, 5.0f, 2.5f, 1.25f };

/* 0 when slot, channel (below channels) and gain are in range, else the error code. */
static short check(int slot, int ch, int channels, short gain)
{
    if (slot < 0 || slot >= SLOTS) return ERR_SLOT;
    if (ch < 0 || ch >= channels) return ERR_CHANNEL;
    if (gain < 0 || gain >= GAINS) return ERR_GAIN;
    return 0;
}

static float clip(float v, short gain)
{
    float r = ranges[gain];
    return v > r ? r : v < -r ? -r : v;
}

static short toHex(float v, short gain)
{
    float count = clip(v, gain) / ranges[gain] * FULL_SCALE;
    return (short)(count < 0 ? count - 0.5f : count + 0.5f);
}

short pac_i8026W_GetLibVersion(void)
{
    return LIB_VERSION;
}

void pac_i8026W_GetLibDate(unsigned char *libDate)
{
    memcpy(libDate, __DATE__, sizeof __DATE__); /* 12 bytes of the caller's 32 */
}

short pac_i8026W_GetFirmwareVer(int slot)
{
    return check(slot, 0, 1, 0) ? ERR_SLOT : FIRMWARE_VERSION;
}

short pac_i8026W_Init(int slot)
{
    if (check(slot, 0, 1, 0)) return ERR_SLOT;
    memset(&cards[slot], 0, sizeof cards[slot]);
    return 0;
}

/* Digital */

void pac_i8026W_WriteDO(int slot, short doVal)
{
    if (check(slot, 0, 1, 0) == 0) cards[slot].doVal = doVal & ((1 << DO_CHANNELS) - 1);
}

void pac_i8026W_WriteDOBit(int slot, int chIndex, short bitVal)
{
    if (check(slot, chIndex, DO_CHANNELS, 0)) return;
    if (bitVal) cards[slot].doVal |= 1 << chIndex;
    else cards[slot].doVal &= ~(1 << chIndex);
}

short pac_i8026W_ReadDIO(int slot, short *diVal, short *doVal, unsigned char *diBitArr,
                         unsigned char *doBitArr)
{
    short err = check(slot, 0, 1, 0);
    if (err) return err;
    *diVal = *doVal = cards[slot].doVal;
    for (int i = 0; i < DO_CHANNELS; i++)
        diBitArr[i] = doBitArr[i] = (cards[slot].doVal >> i) & 1;
    return 0;
}

/* Analog output */

short pac_i8026W_WriteAO(int slot, int chIndex, short gain, float aoData)
{
    short err = check(slot, chIndex, AO_CHANNELS, gain);
    if (err) return err;
    cards[slot].ao[chIndex] = clip(aoData, gain);
    cards[slot].aoGain[chIndex] = gain;
    return 0;
}

short pac_i8026W_WriteAOHex(int slot, int chIndex, short gain, short hexData)
{
    short err = check(slot, 0, 1, gain);
    return err ? err : pac_i8026W_WriteAO(slot, chIndex, gain, hexData * ranges[gain] / FULL_SCALE);
}

short pac_i8026W_ReadbackAO(int slot, int chIndex, float *fVal)
{
    short err = check(slot, chIndex, AO_CHANNELS, 0);
    if (err) return err;
    *fVal = cards[slot].ao[chIndex];
    return 0;
}

short pac_i8026W_ReadbackAOHex(int slot, int chIndex, short *hVal)
{
    short err = check(slot, chIndex, AO_CHANNELS, 0);
    if (err) return err;
    *hVal = toHex(cards[slot].ao[chIndex], cards[slot].aoGain[chIndex]);
    return 0;
}

void pac_i8026W_ReadAO_GainOffset(int slot, int chIndex, short gain, unsigned short *gainValue,
                                  short *offsetValue)
{
    if (check(slot, chIndex, AO_CHANNELS, gain)) return;
    *gainValue = CAL_GAIN_NOMINAL;
    *offsetValue = CAL_OFFSET_NOMINAL;
}

/* Analog input */

static float inputVolts(int slot, int chIndex)
{
    return chIndex < AO_CHANNELS ? cards[slot].ao[chIndex] : 0.0f;
}

short pac_i8026W_ReadAIHex(int slot, int chIndex, short gain, short *hVal)
{
    short err = check(slot, chIndex, AI_CHANNELS, gain);
    if (err) return err;
    *hVal = toHex(inputVolts(slot, chIndex), gain);
    return 0;
}

short pac_i8026W_ReadAI(int slot, int chIndex, short gain, float *fVal)
{
    short err = check(slot, chIndex, AI_CHANNELS, gain);
    if (err) return err;
    *fVal = clip(inputVolts(slot, chIndex), gain);
    return 0;
}

short pac_i8026W_ReadAIGainOffset(int slot, int ch, short gain, unsigned short *gainValue,
                                  short *offsetValue)
{
    short err = check(slot, ch, AI_CHANNELS, gain);
    if (err) return err;
    *gainValue = CAL_GAIN_NOMINAL;
    *offsetValue = CAL_OFFSET_NOMINAL;
    return 0;
}

/* Register I/O */

void outB(int slot, short offset, unsigned char v)
{
    if (check(slot, offset, REGISTERS, 0) == 0) cards[slot].reg[offset] = v;
}

unsigned char inB(int slot, short offset)
{
    return check(slot, offset, REGISTERS, 0) ? 0 : cards[slot].reg[offset];
}
