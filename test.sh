#!/bin/sh
dotnet build || exit
pass=0 fail=0
check() {
    BLE_DEVICES=$2 dotnet run --no-build -- $3
    if [ $? -eq $1 ]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $3 in $2"; fi
}
check 12 "Mouse=87;Pen=12" pEN
check 255 "Mouse=87"
check 255 "Mouse=87" Pen
check 254 "Pen" Pen
check 253 "Pen=?" Pen
echo "$pass passed, $fail failed"
[ $fail -eq 0 ]
