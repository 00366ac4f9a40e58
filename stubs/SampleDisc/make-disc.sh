#!/usr/bin/env bash
# Sample disc generator (stand-in for a real patient disc; the output is not committed).
#   bash stubs/SampleDisc/make-disc.sh OUTDIR [ENCDIR]
# lays OUTDIR/dicomdir (lower case, as the viewer asks for it) beside OUTDIR/IMAGES/*, the
# results page's OUTDIR/results/results.xml, and ENCDIR (default OUTDIR-encrypted), the same disc
# with every file in the DicomObjects stand-in's encrypted format under the access code 1234.
# Needs dcmtk (dump2dcm, dcmmkdir), opj_compress (libopenjp2-tools), python3 and openssl.
#   DOE^JOHN  P0001  study 1.1: CT series (4 axial slices), MR series (3 sagittal slices with a
#                    VOI LUT sequence), PR series (GSPS for the CT slices)
#   ROE^JANE  P0002  study 2.1: NM series (one image of 4 frames), CT series (one slice in
#                    JPEG 2000 lossless, IMAGES/CTJ2K: the pixels of IMAGES/CT1)
set -euo pipefail
out=${1:?usage: make-disc.sh OUTDIR [ENCDIR]}
enc=${2:-${out%/}-encrypted}
code=1234
root=2.25.4242
rm -rf "$out" "$enc"
mkdir -p "$out/IMAGES" "$out/results"
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT

# Pixels, little endian: CT 12 bit in 16 (air 0, body 1064 = 40 HU, one bright spot per slice),
# MR 16 bit, NM 4 frames of 16 bit.
python3 - "$tmp" <<'PY'
import struct, sys
d = sys.argv[1]
def img(name, f, frames=1):
    with open(f'{d}/{name}', 'wb') as o:
        for k in range(frames):
            o.write(b''.join(struct.pack('<H', f(k, x, y)) for y in range(32) for x in range(32)))
for s in range(4):
    img(f'ct{s + 1}.raw', lambda k, x, y: 3000 if (x - 8 - 4 * s) ** 2 + (y - 16) ** 2 < 6 else
        (1064 if (x - 16) ** 2 + (y - 16) ** 2 < 196 else 0))
for s in range(3):
    img(f'mr{s + 1}.raw', lambda k, x, y: (x * 16 + y * 8 + s * 100) % 1000)
img('nm.raw', lambda k, x, y: 50 * k + x + y, 4)
PY
cp "$tmp/ct1.raw" "$tmp/ct1.rawl"
opj_compress -i "$tmp/ct1.rawl" -o "$tmp/ct1.j2k" -F 32,32,1,12,u >/dev/null

# header NAME ID STUDY# MODALITY SERIES# SOPCLASS INSTANCE#: the modules every file shares.
header() {
	local pn=$1 pid=$2 st=$3 mod=$4 se=$5 sop=$6 n=$7
	cat <<EOF
(0008,0005) CS [ISO_IR 100]
(0008,0016) UI =$sop
(0008,0018) UI [$root.$st.$se.$n]
(0008,0020) DA [2024011$st]
(0008,0021) DA [2024011$st]
(0008,0030) TM [101500]
(0008,0031) TM [10${se}${n}00]
(0008,0050) SH [ACC00$st]
(0008,0060) CS [$mod]
(0008,0070) LO [ValdaRix Sample]
(0008,0080) LO [Sample Hospital]
(0008,0090) PN []
(0008,1030) LO [Sample study $st]
(0008,103e) LO [$mod series $se]
(0010,0010) PN [$pn]
(0010,0020) LO [$pid]
(0010,0030) DA [1960010$st]
(0010,0040) CS [$( [ "$st" = 1 ] && echo M || echo F )]
(0020,000d) UI [$root.$st]
(0020,000e) UI [$root.$st.$se]
(0020,0010) SH [100$st]
(0020,0011) IS [$se]
(0020,0013) IS [$n]
EOF
}
# pixels ROWS COLS BITS FILE
pixels() {
	cat <<EOF
(0028,0002) US 1
(0028,0004) CS [MONOCHROME2]
(0028,0010) US 32
(0028,0011) US 32
(0028,0100) US 16
(0028,0101) US $1
(0028,0102) US $(( $1 - 1 ))
(0028,0103) US 0
EOF
}
ctimage() {
	cat <<EOF
(0008,0008) CS [ORIGINAL\PRIMARY\AXIAL]
(0018,0050) DS [5]
(0018,0060) DS [120]
(0018,1150) IS [1000]
(0018,1151) IS [200]
(0018,1210) SH [STANDARD]
(0018,5100) CS [HFS]
(0020,0032) DS [-80\-80\\$2]
(0020,0037) DS [1\0\0\0\1\0]
(0020,0052) UI [$root.1.0]
(0020,1041) DS [$2]
(0028,0030) DS [5\5]
(0028,1050) DS [40\-600]
(0028,1051) DS [400\1500]
(0028,1052) DS [-1024]
(0028,1053) DS [1]
(0028,1054) LO [HU]
(0028,1055) LO [SOFT TISSUE\LUNG]
EOF
	pixels 12
}
mkdcm() { dump2dcm "${3:-+te}" "$tmp/$1.dump" "$out/IMAGES/$2"; }

for s in 1 2 3 4; do
	{ header DOE^JOHN P0001 1 CT 1 CTImageStorage $s; ctimage $s $(( s * 5 - 10 ))
	  echo "(7fe0,0010) OW =$tmp/ct$s.raw"; } > "$tmp/ct$s.dump"
	mkdcm ct$s CT$s
done

for s in 1 2 3; do
	{ header DOE^JOHN P0001 1 MR 2 MRImageStorage $s; cat <<EOF
(0008,0008) CS [ORIGINAL\PRIMARY\M]
(0008,1010) SH [MRSTATION]
(0018,0020) CS [SE]
(0018,0021) CS [NONE]
(0018,0023) CS [2D]
(0018,0050) DS [10]
(0018,0080) DS [500]
(0018,0081) DS [15]
(0018,0087) DS [1.5]
(0018,0091) IS [1]
(0020,0032) DS [$(( s * 10 - 20 ))\-80\80]
(0020,0037) DS [0\1\0\0\0\-1]
(0020,0052) UI [$root.1.0]
(0028,0030) DS [5\5]
(0028,1050) DS [500\300]
(0028,1051) DS [1000\400]
(0028,1055) LO [FULL\NARROW]
(0028,3010) SQ (Sequence with explicit length #=2)
  (fffe,e000) na (Item with explicit length #=3)
    (0028,3002) US 4\0\16
    (0028,3003) LO [LINEAR]
    (0028,3006) US 0\333\666\999
  (fffe,e00d) na (ItemDelimitationItem for re-encoding)
  (fffe,e000) na (Item with explicit length #=3)
    (0028,3002) US 4\0\16
    (0028,3003) LO [INVERSE]
    (0028,3006) US 999\666\333\0
  (fffe,e00d) na (ItemDelimitationItem for re-encoding)
(fffe,e0dd) na (SequenceDelimitationItem for re-encod.)
EOF
	  pixels 16; echo "(7fe0,0010) OW =$tmp/mr$s.raw"; } > "$tmp/mr$s.dump"
	mkdcm mr$s MR$s
done

refs=$(for s in 1 2 3 4; do printf '    (fffe,e000) na (Item)\n      (0008,1150) UI =CTImageStorage\n      (0008,1155) UI [%s]\n    (fffe,e00d) na (ItemDelimitationItem)\n' "$root.1.1.$s"; done)
{ header DOE^JOHN P0001 1 PR 3 GrayscaleSoftcopyPresentationStateStorage 1; cat <<EOF
(0008,1115) SQ (Sequence)
  (fffe,e000) na (Item)
    (0008,1140) SQ (Sequence)
$refs
    (fffe,e0dd) na (SequenceDelimitationItem)
    (0020,000e) UI [$root.1.1]
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
(0028,1052) DS [-1024]
(0028,1053) DS [1]
(0028,1054) LO [HU]
(0028,3110) SQ (Sequence)
  (fffe,e000) na (Item)
    (0028,1050) DS [-600]
    (0028,1051) DS [1500]
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
(0070,0001) SQ (Sequence)
  (fffe,e000) na (Item)
    (0070,0002) CS [LAYER1]
    (0070,0008) SQ (Sequence)
      (fffe,e000) na (Item)
        (0070,0003) CS [PIXEL]
        (0070,0006) ST [Sample note]
        (0070,0010) FL 2\2
        (0070,0011) FL 20\6
        (0070,0012) CS [LEFT]
      (fffe,e00d) na (ItemDelimitationItem)
    (fffe,e0dd) na (SequenceDelimitationItem)
    (0070,0009) SQ (Sequence)
      (fffe,e000) na (Item)
        (0070,0005) CS [PIXEL]
        (0070,0020) US 2
        (0070,0021) US 2
        (0070,0022) FL 4\24\28\24
        (0070,0023) CS [POLYLINE]
        (0070,0024) CS [N]
      (fffe,e00d) na (ItemDelimitationItem)
    (fffe,e0dd) na (SequenceDelimitationItem)
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
(0070,0041) CS [N]
(0070,0042) US 0
(0070,005a) SQ (Sequence)
  (fffe,e000) na (Item)
    (0070,0052) SL 1\1
    (0070,0053) SL 32\32
    (0070,0100) CS [SCALE TO FIT]
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
(0070,0060) SQ (Sequence)
  (fffe,e000) na (Item)
    (0070,0002) CS [LAYER1]
    (0070,0062) IS [1]
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
(0070,0080) CS [WINDOW]
(0070,0081) LO [Lung window]
(0070,0082) DA [20240111]
(0070,0083) TM [103000]
(0070,0084) PN [ValdaRix^Sample]
(2050,0020) CS [IDENTITY]
EOF
} > "$tmp/pr.dump"
mkdcm pr PR1

{ header ROE^JANE P0002 2 NM 1 NuclearMedicineImageStorage 1; cat <<EOF
(0008,0008) CS [ORIGINAL\PRIMARY\STATIC\EMISSION]
(0028,0008) IS [4]
(0028,0009) AT (0054,0080)
(0028,0030) DS [5\5]
(0054,0011) US 1
(0054,0021) US 1
(0054,0080) US 1\2\3\4
(0054,0081) US 4
(0054,0220) SQ (Sequence)
  (fffe,e000) na (Item)
    (0008,0100) SH [R-10206]
    (0008,0102) SH [SRT]
    (0008,0104) LO [antero-posterior]
  (fffe,e00d) na (ItemDelimitationItem)
(fffe,e0dd) na (SequenceDelimitationItem)
EOF
  pixels 16; echo "(7fe0,0010) OW =$tmp/nm.raw"; } > "$tmp/nm.dump"
mkdcm nm NM1

{ echo "(0002,0010) UI =JPEG2000LosslessOnly"; header ROE^JANE P0002 2 CT 2 CTImageStorage 1
  ctimage 1 -5; cat <<EOF
(7fe0,0010) OB (PixelSequence #=2)
  (fffe,e000) pi (no value available)
  (fffe,e000) pi =$tmp/ct1.j2k
(fffe,e0dd) na (SequenceDelimitationItem)
EOF
} > "$tmp/j2k.dump"
mkdcm j2k CTJ2K +t=

cat > "$out/results/results.xml" <<EOF
<?xml version="1.0" encoding="utf-8"?>
<ResultsDocument>
  <Patient>
    <PatientName>DOE^JOHN</PatientName>
    <PatientID>P0001</PatientID>
    <Study>
      <Results>
        <StudyInstanceUID>$root.1</StudyInstanceUID>
        <StudyDescription>Sample study 1</StudyDescription>
        <ReportText>No acute findings. Sample report for the ValdaRix sample disc.</ReportText>
      </Results>
    </Study>
  </Patient>
</ResultsDocument>
EOF

(cd "$out" && dcmmkdir -q -Pd2 +D dicomdir +r IMAGES)

# Encrypted copy: "DOENC1" + salt(16) + verifier(32) + AES-256-CBC/PKCS7 of the file, where
# PBKDF2-HMAC-SHA1(code, salt, 10000 iterations) gives 80 bytes = key(32) | iv(16) | verifier(32).
(cd "$out" && find dicomdir IMAGES results -type f) | while read -r f; do
	mkdir -p "$enc/$(dirname "$f")"
	read -r key iv < <(python3 - "$code" "$enc/$f" <<'PY'
import hashlib, os, sys
salt = os.urandom(16)
km = hashlib.pbkdf2_hmac('sha1', sys.argv[1].encode(), salt, 10000, 80)
open(sys.argv[2], 'wb').write(b'DOENC1' + salt + km[48:80])
print(km[:32].hex(), km[32:48].hex())
PY
)
	openssl enc -aes-256-cbc -K "$key" -iv "$iv" -in "$out/$f" >> "$enc/$f"
done
